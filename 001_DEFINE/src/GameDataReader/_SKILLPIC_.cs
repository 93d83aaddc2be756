/*
 * Turns a skill's effect row into two lists of SkillPicData, one for the caster and one for the
 * target. Each entry holds picture, timing and sound settings.
 */
using System.Collections.Generic;

namespace GameDataReader
{
    public struct SkillPicData
    {
        public enum PLAY_TYPE
        {
            CASTER,
            TARGET,
            FLY
        }

        public readonly string m_pPicId;
        public readonly float m_fPicDelay;
        public readonly float m_fFlyTime;
        public readonly string m_pSound;
        public readonly float m_fSoundDelay;
        public readonly bool m_IsAuto;
        public readonly bool bShock;
        public readonly bool bNGUI;

        public SkillPicData(string pPicId, float fPicDelay, float fFlyTime, string pSound, float fSoundDelay, bool isAuto, bool NGUI)
        {
            // A picture id of "-1" sets bShock.
            bShock = pPicId == "-1";
            m_pPicId = pPicId;
            m_fPicDelay = fPicDelay;
            m_fFlyTime = fFlyTime;
            m_pSound = pSound;
            m_fSoundDelay = fSoundDelay;
            m_IsAuto = isAuto;
            bNGUI = NGUI;
        }  
    }

    public class _SKILLPIC_ : XmlData<_SKILLPIC_>
    {
        public readonly List<SkillPicData> m_CasterPicData = new List<SkillPicData>();
        public readonly List<SkillPicData> m_TargetPicData = new List<SkillPicData>();

        public _SKILLPIC_()
        {
            // Reads entries 1 to 10 and stops at the first empty pN. An iN of 0 makes m_IsAuto
            // true, and a nonzero nguiN sets bNGUI. A tN of 0 files the entry under the caster;
            // any other tN, including 2, files it under the target.
            for (int i = 1; i <= 10; ++i)
            {
                string pPicId = GetString("p" + i);
                if (pPicId == string.Empty)
                    break;

                var newData = new SkillPicData(pPicId, GetFloat("pd" + i), GetFloat("f" + i)
                                             , GetString("s" + i), GetFloat("sd" + i), GetInt("i" + i) == 0, GetInt("ngui" + i) != 0);              

                if (GetInt("t" + i) == 0)
                    m_CasterPicData.Add(newData);
                else
                    m_TargetPicData.Add(newData);
            }
        }
    }  
}
