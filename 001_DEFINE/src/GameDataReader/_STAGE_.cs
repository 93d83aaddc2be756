using System.Collections.Generic;
using System;
using System.Linq;
using YH;

namespace GameDataReader
{
    /// <summary>
    /// One enemy entry: an id together with the set number it belongs to.
    /// </summary>
    public struct EnemyData
    {
        public readonly uint m_uXid;
        public readonly int m_nSet;

        public EnemyData(uint uXid, int set)
        {
            m_uXid = uXid;
            m_nSet = set;
        }
    }
    
    /// <summary>
    /// A single monster spawn: the monster id plus an x and y position.
    /// </summary>
    public class MonsterSet
    {
        public readonly uint m_uMonsterID;
        public readonly float m_fX, m_fY;

        public MonsterSet(uint uMonsterID, float fX, float fY)
        {
            m_uMonsterID = uMonsterID;
            m_fX = fX;
            m_fY = fY;
        }
    }

    /// <summary>
    /// 전투가 이루어 지는 스테이지에 대한 지형 정보
    /// </summary>
    public class _STAGE_ : XmlData<_STAGE_>
    {
        public readonly List<string> pPics = new List<string>();		// 스테이지에 적용된 배경 이미지들
        public readonly DEFINE.TERRAIN eTerrain = (DEFINE.TERRAIN)GetInt("terrain");	// 기체 지형적 특성
        public readonly string pName = GetString("name");	// 스테이지 명칭
        public readonly int nCostAP = GetInt("cost_ap");	// 스테이지 진입 비용
        public readonly List<EnemyData> enemys = new List<EnemyData>();     // 적에 대한 데이터
        public readonly int nBonusValue = GetInt("bonus_value");	// 배틀 커맨드 보상 수치(%)
        public readonly uint uBoxID = GetUInt("box_id");
        public readonly int nPreDayAttackTimes = GetInt("times");	// 하루 도전 횟수
        public readonly int nSteelMin = GetInt("steel_min");	// 철 획득량 최솟값
        public readonly int nSteelMax = GetInt("steel_max");	// 철 획득량 최댓값
        public readonly int nTechMin = GetInt("tech_min");	// 기술 포인트 획득량 최솟값
        public readonly int nTechMax = GetInt("tech_max");	// 기술 포인트 획득량 최댓값
        public readonly int nMedalMin = GetInt("medal_min");	// 훈장 획득량 최솟값
        public readonly int nMedalMax = GetInt("medal_max");	// 훈장 획득량 최대값
        public readonly float fBattleTime = GetFloat("battletime");    // 전투 시간
        public readonly List<MonsterSet> monsterSets = new List<MonsterSet>();  // 몬스터 소환 정보(데이터베이스TXT 소스)
        public readonly List<uint> monsterTableIDs = new List<uint>();  // (MonsterTable참조)

        public readonly List<KeyValuePair<DEFINE.BOX_TYPE,uint>> m_RewardCol = new List<KeyValuePair<DEFINE.BOX_TYPE, uint>>(); // 클리어 보상 (BOX_TYPE,BOX_XML_ID)
        public readonly string pComment = GetString("comment");	// 스테이지 설명
        public readonly uint uStartTalk = GetUInt("start_talk");  // 시작 시 이벤트
        public readonly uint uBossTalk = GetUInt("boss_talk");    // 보스 등장 시 이벤트
        public readonly uint uEndTalk = GetUInt("end_talk");   // 종료 시 이벤트
        public readonly DEFINE.BATTLE_TALK_TYPE m_TalkType = (DEFINE.BATTLE_TALK_TYPE)GetInt("talk_type");	// 이벤트 타입
        public readonly int nStageScore = GetInt("stage_score");    // 스테이지 스코어

        public _STAGE_()
        {
            // Any parse error is logged and construction continues; the lists filled so far
            // remain, and the rest keep their defaults.
            try
            {
                // Background names are separated by '-'; an empty column still yields one empty
                // entry.
                pPics = GetString("pic").Split('-').ToList();
                // Spawns use the format "id,x,y/id,x,y". Empty pieces and pieces without exactly
                // three fields are skipped, but a non-numeric field throws. float.Parse follows
                // the current culture, so the decimal separator depends on the device locale.
                monsterSets = GetString("monster_set1").Split('/').Where(tar => tar != string.Empty).Select(tar => new { tar, data = tar.Split(',') })
                    .Where(a => a.data.Length == 3)
                    .Select(a => new MonsterSet(uint.Parse(a.data[0]), float.Parse(a.data[1]), float.Parse(a.data[2]))).ToList();

                // Monster table ids are separated by '-'; any non-numeric piece throws and leaves
                // the reward list empty.
                monsterTableIDs = GetString("monster_set2").Split('-').Where(tar => tar != string.Empty).Select(tar => uint.Parse(tar)).ToList();

                // Up to five clear rewards are read from type1..type5 and value1..value5, stopping
                // at the first NONE type.
                for (int i = 1; i <= 5; i++)
                {
                    DEFINE.BOX_TYPE nType = (DEFINE.BOX_TYPE)GetInt("type" + i);
                    if (nType == DEFINE.BOX_TYPE.NONE)
                        break;

                    m_RewardCol.Add(new KeyValuePair<DEFINE.BOX_TYPE, uint>(nType, GetUInt("value" + i)));
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
        }
    }
}
