/*
 * Static helpers and extension methods used across the game: timing a repeated action, quoting SQL
 * literals, enum names, int and long bit flags, lenient parsing, indexed placeholder replacement,
 * clamped interpolation, resetting Unity transforms, sending network messages and tips, and
 * destroying list contents.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using DEFINE;
using BT.Tools;
using GameDataReader;
using SYRIVO.Network.ProBase;

public static class TalvoviaTool{

    /// <summary>
    /// Prints the total elapsed milliseconds for all runs, not the time per call.
    /// </summary>
    public static void Test(Action action, int times)
    {
        Stopwatch sw = new Stopwatch();

        sw.Reset();
        sw.Start();

        for (int i = 0; i < times; i++)
        {
            action.Invoke();
        }
        sw.Stop();
        
        System.Console.WriteLine(sw.Elapsed.TotalMilliseconds.ToString());
    }

    public static string ToSql(this string str)
    {
        // Doubles single quotes and wraps the result in quotes: it's becomes 'it''s', and null
        // becomes ''.
        return "'" + (str ?? string.Empty).Replace("'", "''") + "'";
    }

    public static string GetName(this Enum e)
    {
        return Enum.GetName(e.GetType(), e);
    }

    /// <summary>
    /// 是否为valid
    /// </summary>
    /// <param name="lFlag">所要判断的flag</param>
    /// <returns></returns>
    public static bool IsFlag(this long lTarget, long lFlag) 
    {
        // True when any bit of the flag is set, not all of them: 5 & 6 = 4, which gives true.
        return (lTarget & lFlag) != 0;
    }

    /// <summary>
    /// 是否为valid
    /// </summary>
    /// <param name="nFlag">所要判断的flag</param>
    /// <returns></returns>
    public static bool IsFlag(this int nTarget, int nFlag) 
    {
        return (nTarget & nFlag) != 0;
    }

    /// <summary>
    /// Works through ref, so the caller's variable itself is changed.
    /// </summary>
    public static void AddFlag(ref int nTarget, int nFlag) 
    {
        nTarget |= nFlag;
    }

    public static void RemoveFlag(ref int nTarget, int nFlag) 
    {
        nTarget &= ~nFlag;
    }

    public static void AddFlag(ref long lTarget, long lFlag)
    {
        lTarget |= lFlag;
    }

    public static void RemoveFlag(ref long lTarget, long lFlag) 
    {
        lTarget &= ~lFlag;
    }

    public static int ToInt(this string pValue)
    {
        // Returns 0 for null or unparsable text, because TryParse sets 0 on failure.
        int nValue = 0;
        int.TryParse(pValue, out nValue);
        return nValue;
    }

    /// <summary>
    /// 判断是否需要字串格式化
    /// </summary>
    /// <param name="pTar"></param>
    /// <returns></returns>
    public static bool NeedStringFormat(this string pTar)
    {
        // Looks only for the literal {0}.
        if (pTar.Contains("{0}"))
            return true;
        return false;
    }

    /// <summary>
    /// 字串替换
    /// </summary>
    /// <param name="args">要替代进去的参数</param>
    /// <returns></returns>
    public static string StringFormat(this string pTar, params object[] args) 
    {
        int i = 0;
        string pStr = pTar;
        // Replaces {0}, {1} and so on in order and stops at the first missing index, so "{0} {2}"
        // with args a, b, c becomes "a {2}". Missing or null args become empty text, and format
        // specifiers such as {0:N2} are not matched.
        for (; pStr.Contains("{" + i + "}"); i++)
        {
            string pTempValue = string.Empty;
            if (args.Length > i)
            {
                object obj = args[i];
                if (obj != null)
                    pTempValue = obj.ToString();
            }
            pStr = pStr.Replace("{" + i + "}", pTempValue);
        }
        return pStr;
    }

    /// <summary>
    /// 数据起点与终点之插值运算(Lerp)
    /// </summary>
    /// <param name="from">起点</param>
    /// <param name="to">终点</param>
    /// <param name="t">执行度百分比(0.0f ~ 1.0f)</param>
    public static float Lerp(float from, float to, float t)
    {
        // t is clamped to 0..1. Example: from 10 to 20 gives 12.5 at t 0.25 and 20 at t 2.
        if (t > 1.0f)
            t = 1.0f;
        else if (t < 0.0f)
            t = 0.0f;
        return from + ((to - from) * t);
    }

    public static void GameObjectIni<T>(this T aObj) where T : MonoBehaviour 
    {
        aObj.GameObjectIni(Vector3.zero);
    }

    public static void GameObjectIni<T>(this T aObj, Vector3 vPos) 
        where T : MonoBehaviour 
    {
        aObj.gameObject.GameObjectIni(vPos);
    }

    public static void GameObjectIni(this GameObject aObj) 
    {  
        aObj.GameObjectIni(Vector3.zero);
    }

    /// <summary>
    /// Resets the local transform: the given position, no rotation and unit scale.
    /// </summary>
    public static void GameObjectIni(this GameObject aObj, Vector3 vPos) 
    {
        aObj.transform.localPosition = vPos;
        aObj.transform.localEulerAngles = Vector3.zero;
        aObj.transform.localScale = Vector3.one;
    }

    public static void Send(this ProtocolBase aData)
    {
        NetWorkTask.Send(aData);
    }

    public static void SendNote(this DEFINE.RESULT message) 
    {
        TipWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)message));
    }

    /// <summary>
    /// Calls DestroySelf on every element, then empties the list.
    /// </summary>
    public static void ClearObj<T>(this List<T> target) where T : GeneralObj
    {
        foreach (var obj in target)
        {
            obj.DestroySelf();
        }

        target.Clear();
    }

    public static void ClearGameObj(this List<GameObject> target)
    {
        foreach (var obj in target)
        {
            // Unity's Destroy is deferred to the end of the frame, while the list is cleared at
            // once.
            UnityEngine.Object.Destroy(obj);
        }

        target.Clear();
    }
}
