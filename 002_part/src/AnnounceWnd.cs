/*
 * Scrolling marquee that plays scheduled notices from the player data. m_AnnounceDatas maps a due
 * time in ticks to the notices due then, and RefreshAnnounce rebuilds it from GetAnnounceDatas
 * through GetAnnounceNextTime. Each Update, CheckAnnounce takes the due entries, reschedules them
 * and appends their text to m_AnnounceString. PlayAnnounce then moves the label left and feeds it
 * that string one character at a time. A next time of 0 means no further showing, and such notices
 * are left out of the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;
using BT;

public class AnnounceWnd : GeneralWnd<AnnounceWnd>
{
	#region UI
	public Transform m_EnterPoint;
	public Transform m_ExitPoint;
	public UISprite  m_AnnounceSprite;
	public TweenAlpha m_AnnounceAlpha;
	public UILabel m_AnnounceLabel;
	#endregion
	
	#region Params
	bool m_AnnouncePlay = false;
	string m_AnnounceString = string.Empty;
	Dictionary<long, List<DB_ANNOUNCE_DATA>> m_AnnounceDatas = new Dictionary<long, List<DB_ANNOUNCE_DATA>>();
	#endregion

	protected override void Ini()
	{
		base.Ini();
		RefreshAnnounce();
	}

	protected override void Update()
	{
		base.Update();
		CheckAnnounce();
		PlayAnnounce();
	}

	void CheckAnnounce()
	{
		var timeNow = GData.g_PlayerData.GetTime();
		var ticksNow = timeNow.Ticks;

		List<DB_ANNOUNCE_DATA> dueAnnounceDatas = new List<DB_ANNOUNCE_DATA>();
		List<DB_ANNOUNCE_DATA> staleAnnounceDatas = new List<DB_ANNOUNCE_DATA>();

		// Keys are walked in ascending order, so the loop stops at the first one still in the
		// future.
		var temp = m_AnnounceDatas.Keys.ToList();
		temp.Sort();
		foreach (var key in temp)
		{
			if (ticksNow < key) break;
			// A due key that is more than 3 seconds past is removed without playing; its notices
			// are only rescheduled.
			if ( ticksNow - key > TimeSpan.TicksPerMillisecond*3000)
			{
				staleAnnounceDatas.AddRange(m_AnnounceDatas[key]);
				m_AnnounceDatas.Remove(key);
				continue;
			}

			var temp_set = new List<DB_ANNOUNCE_DATA>();
			if (m_AnnounceDatas.TryGetValue(key, out temp_set))
			{
				m_AnnounceDatas.Remove(key);
				dueAnnounceDatas.AddRange(temp_set);
			}
		}

		// Reschedules every notice just shown or skipped as stale before any text is queued, so
		// repeating notices get their next time.
		foreach (var data in dueAnnounceDatas.Concat(staleAnnounceDatas))
		{
			var nextTime = GetAnnounceNextTime(data);
			if (nextTime > 0)
			{
				if (m_AnnounceDatas.ContainsKey(nextTime))
					m_AnnounceDatas[nextTime].Add(data);
				else
					m_AnnounceDatas[nextTime] = new List<DB_ANNOUNCE_DATA> { data };
			}
		}

		// Notes with empty text are skipped. The do-while appends each note announce_times times,
		// and at least once when that count is 0 or less. A run of 30 spaces separates it from any
		// text still queued or on the label.
		foreach (var data in dueAnnounceDatas)
		{
			if (string.IsNullOrEmpty(data.note))
			{
				continue;
			}

			var repeat = data.announce_times;
			do
			{
				if (!string.IsNullOrEmpty(m_AnnounceString) || !string.IsNullOrEmpty(m_AnnounceLabel.text))
					m_AnnounceString += "                              ";
				m_AnnounceString += data.note;
				repeat--;
			} while (repeat > 0);
		}
	}

	void PlayAnnounce()
	{
		// Right edge of the label, measured before this frame's move.
		var labelSideLocation = m_AnnounceLabel.transform.position.x + m_AnnounceLabel.localSize.x;

		if (string.IsNullOrEmpty(m_AnnounceLabel.text)
			&& string.IsNullOrEmpty(m_AnnounceString))
		{
			// With nothing queued or shown, the banner fades out once; m_AnnouncePlay keeps the
			// fade from restarting each frame.
			if (m_AnnouncePlay)
			{
				m_AnnouncePlay = false;
				m_AnnounceAlpha.SetByTime(1, 0);
			}
			return;
		}

		// The fade-in starts once per play, guarded by m_AnnouncePlay.
		if (m_AnnounceSprite.color.a < 255 && m_AnnouncePlay == false)
		{
			m_AnnouncePlay = true;
			m_AnnounceAlpha.SetByTime(0, 1);
		}

		const float speed = 30.0f;

		// At speed 30 and 0.02 s per frame, the label moves 0.6 units left.
		m_AnnounceLabel.transform.position += new Vector3(-Time.deltaTime * speed, 0);

		var moveDistance = m_EnterPoint.position.x - labelSideLocation;

		var maxLabelShowDistance = m_EnterPoint.position.x - m_ExitPoint.position.x;

		// moveDistance is how far the label's right edge is left of the entry point. Once it
		// reaches the full span to the exit point, the label is emptied and put back at the entry
		// point. Otherwise, once the edge is at least one font size clear of the entry point, one
		// queued character moves from m_AnnounceString to the label's end per frame.
		if (moveDistance >= maxLabelShowDistance)
		{
			m_AnnounceLabel.text = string.Empty;
			m_AnnounceLabel.transform.position = m_EnterPoint.position;
		}
		else if (moveDistance >= m_AnnounceLabel.fontSize && !string.IsNullOrEmpty(m_AnnounceString))
		{
			m_AnnounceLabel.text = string.Concat(m_AnnounceLabel.text, m_AnnounceString.Substring(0, 1));
			m_AnnounceString = m_AnnounceString.Remove(0, 1);
		}
	}

	public void RefreshAnnounce()
	{
		// Rebuilds the schedule from scratch, so each notice gets its next time measured from now.
		m_AnnounceDatas.Clear();
		foreach (var data in GData.g_PlayerData.GetAnnounceDatas())
		{
			var nextTime = GetAnnounceNextTime(data);
			if (nextTime > 0)
			{
				if (m_AnnounceDatas.ContainsKey(nextTime))
					m_AnnounceDatas[nextTime].Add(data);
				else
					m_AnnounceDatas[nextTime] = new List<DB_ANNOUNCE_DATA> { data };
			}
		}
	}

	/// <summary>
	/// Returns the next due time in ticks, or 0 when there is none. ONCE notices use select_time
	/// while it is still ahead. RANGE notices end once announce_endday is before today. Other
	/// announce_type or announce_kind values give 0.
	/// </summary>
	long GetAnnounceNextTime(DB_ANNOUNCE_DATA data)
	{
		long nextTime = 0;
		var timeNow = GData.g_PlayerData.GetTime();
		var ticksNow = timeNow.Ticks;
		var todayTicksNow = timeNow.TimeOfDay.Ticks;
		var ticksToday = DateTime.Today.Ticks;
		var weekdayNow = timeNow.DayOfWeek;

		if (data.announce_type == (byte)DEFINE.BACKSTAGE_ANNOUNCE_TYPE.ONCE)
		{
			if (data.select_time > ticksNow)
				nextTime = data.select_time;
		}
		else if (data.announce_type == (byte)DEFINE.BACKSTAGE_ANNOUNCE_TYPE.RANGE)
		{
			if (data.announce_endday < ticksToday)
				return 0;
			else if (data.announce_kind == (byte)DEFINE.BACKSTAGE_ANNOUNCE_KIND.DAY_REPEAT)
			{
				// DAY_REPEAT takes the later of the start day and today, plus the earliest flagged
				// slot still ahead in today's time of day. Example: at 08:15 with the 0900 and
				// 1700 flags set, 09:00 is chosen, giving day + 9 hours. After 23:30 no slot is
				// left and the result is 0.
				nextTime += data.announce_startday > ticksToday ? data.announce_startday : ticksToday;
				if (todayTicksNow < new TimeSpan(1, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0100)) nextTime += new TimeSpan(1, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(3, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0300)) nextTime += new TimeSpan(3, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(7, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0700)) nextTime += new TimeSpan(7, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(9, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0900)) nextTime += new TimeSpan(9, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(13, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_1300)) nextTime += new TimeSpan(13, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(17, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_1700)) nextTime += new TimeSpan(17, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(20, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_2000)) nextTime += new TimeSpan(20, 0, 0).Ticks;
				else if (todayTicksNow < new TimeSpan(23, 30, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_2330)) nextTime += new TimeSpan(23, 30, 0).Ticks;
				else
					nextTime = 0;
			}
			else if (data.announce_kind == (byte)DEFINE.BACKSTAGE_ANNOUNCE_KIND.TIME_REPEAT)
			{
				// TIME_REPEAT shows first at start day plus start_time, and after that at the next
				// whole period past now. Example: with PERIOD_1H and now 2.5 hours past the check
				// point, repeat is 2 + 1 = 3, so the next time is 0.5 hours ahead. Unknown periods
				// give 0.
				var checkPoint = data.announce_startday + data.start_time;
				var offset = ticksNow - checkPoint;
				if (offset <= 0)
					nextTime = checkPoint;
				else
				{
					long timeDistance = data.auto_announce == (byte)DEFINE.BACKSTAGE_AUTO_ANNOUNCE.PERIOD_3M ? (new TimeSpan(0, 3, 0).Ticks)
						: data.auto_announce == (byte)DEFINE.BACKSTAGE_AUTO_ANNOUNCE.PERIOD_1H ? (new TimeSpan(1, 0, 0).Ticks)
						: data.auto_announce == (byte)DEFINE.BACKSTAGE_AUTO_ANNOUNCE.PERIOD_12H ? (new TimeSpan(12, 0, 0).Ticks)
						: data.auto_announce == (byte)DEFINE.BACKSTAGE_AUTO_ANNOUNCE.PERIOD_24H ? (new TimeSpan(24, 0, 0).Ticks)
						: 0;
					if (timeDistance == 0)
						return 0;
					var repeat = offset / timeDistance + 1;
					nextTime = checkPoint + (repeat * timeDistance);
				}
			}
		}
		else if (data.announce_type == (byte)DEFINE.BACKSTAGE_ANNOUNCE_TYPE.ALWAYS)
		{
			// ALWAYS takes the earliest flagged slot still ahead today and adds today's midnight
			// only when today's weekday is flagged; otherwise the result is 0.
			if (todayTicksNow < new TimeSpan(1, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0100)) nextTime += new TimeSpan(1, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(3, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0300)) nextTime += new TimeSpan(3, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(7, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0700)) nextTime += new TimeSpan(7, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(9, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_0900)) nextTime += new TimeSpan(9, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(13, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_1300)) nextTime += new TimeSpan(13, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(17, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_1700)) nextTime += new TimeSpan(17, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(20, 0, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_2000)) nextTime += new TimeSpan(20, 0, 0).Ticks;
			else if (todayTicksNow < new TimeSpan(23, 30, 0).Ticks && data.announce_time_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_TIME_FLAG.TIME_2330)) nextTime += new TimeSpan(23, 30, 0).Ticks;
			else
				return 0;

			if (weekdayNow == System.DayOfWeek.Sunday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.SUN)) nextTime += ticksToday;
			else if (weekdayNow == System.DayOfWeek.Monday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.MON)) nextTime += ticksToday;
			else if (weekdayNow == System.DayOfWeek.Tuesday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.TUE)) nextTime += ticksToday;
			else if (weekdayNow == System.DayOfWeek.Wednesday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.WED)) nextTime += ticksToday;
			else if (weekdayNow == System.DayOfWeek.Thursday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.THU)) nextTime += ticksToday;
			else if (weekdayNow == System.DayOfWeek.Friday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.FRI)) nextTime += ticksToday;
			else if (weekdayNow == System.DayOfWeek.Saturday && data.announce_day_flag.IsFlag((int)DEFINE.BACKSTAGE_ANNOUNCE_DAY_FLAG.SAT)) nextTime += ticksToday;
			else
				nextTime = 0;
		}
		return nextTime;
	}
}
