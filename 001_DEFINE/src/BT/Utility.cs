/*
 * Picks random indexes by weight and random integers in a range. By default they use one shared
 * Random; overloads take the caller's Random instead, so a seeded or separate source can drive the
 * same logic.
 */
using System;
using System.Collections.Generic;

namespace BT
{
    public static class Utility
    {
        static readonly Random g_Random = new Random();

        /// <summary>
        /// 依權重抽出 nNum 個索引; bRepeat 為 false 時抽過的索引不再出現 (抽完為止)
        /// 權重 0 以下的索引不會被抽到
        /// </summary>
        public static List<int> GetRandomIndex(List<int> probs, bool bRepeat, int nNum)
        {
            return GetRandomIndex(g_Random, probs, bRepeat, nNum);
        }

        public static List<int> GetRandomIndex(Random r, List<int> probs, bool bRepeat, int nNum)
        {
            var ret = new List<int>();
            // Works on a copy so that zeroing drawn weights when bRepeat is false leaves the
            // caller's list unchanged.
            var weights = new List<int>(probs);
            for (int n = 0; n < nNum; n++)
            {
                int total = 0;
                foreach (int w in weights)
                    total += Math.Max(w, 0);
                // Stops early once every weight is used up or not positive, so the result can hold
                // fewer than nNum indexes.
                if (total <= 0)
                    break;

                // Next() 不帶上限: System.Random 與上限含兩端的 BTRandom 都落在 0 ~ total-1
                int roll = r.Next() % total;
                for (int i = 0; i < weights.Count; i++)
                {
                    // Walks the weights until the roll goes negative. With weights 3, 0, 2 the
                    // total is 5: rolls 0 to 2 pick index 0, and rolls 3 to 4 pass index 1 (3 - 3
                    // - 0 = 0) and pick index 2.
                    roll -= Math.Max(weights[i], 0);
                    if (roll < 0)
                    {
                        ret.Add(i);
                        if (!bRepeat)
                            weights[i] = 0;
                        break;
                    }
                }
            }
            return ret;
        }

        // min ~ max (包含兩端)
        public static int GetRandomInt(int min, int max)
        {
            return GetRandomInt(g_Random, min, max);
        }

        public static int GetRandomInt(Random r, int min, int max)
        {
            return r.Next(min, max + 1);
        }
    }
}
