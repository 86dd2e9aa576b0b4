/*
 * Supplies random values: integers in a range, rounded doubles, one string from a list and a
 * random subset of a list. The single-value methods seed a new Random on every call, from a GUID
 * hash or from the clock, while the subset method shares one static generator.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace B2BPoster.dll.Helper
{
    public class RandHelper
    {
        #region 随机种子

        static Random random = new Random();

        /// <summary>
        /// 生成start～end的随机整数，包括start不包括end数
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static int GetRandFromNmuber(int start, int end)
        {
            // Each call gets its own seed from a new GUID. start is included and end is excluded,
            // and start equal to end returns start.
            var rad = new Random(Guid.NewGuid().GetHashCode());
            return rad.Next(start, end);
        }

        /// <summary>
        /// 生成最小值～最大值的随机数，规定位数
        /// </summary>
        /// <param name="minimum">最小值</param>
        /// <param name="maximum">最大值</param>
        /// <param name="Len">位数</param>
        /// <returns></returns>
        public static double GetRandomNumber(double minimum, double maximum, int Len)
        {
            Thread.Sleep(1);
            Random random = new Random(DateTime.Now.Millisecond);
            // Example: minimum 1, maximum 3, Len 2 and NextDouble 0.4567 give 0.9134 + 1 = 1.9134,
            // which rounds to 1.91.
            return Math.Round(random.NextDouble() * (maximum - minimum) + minimum, Len);
        }

        /// <summary>
        /// 从一个集合获取一个随机值
        /// </summary>
        /// <param name="listinfo"></param>
        /// <returns></returns>
        public static string GetRandFromList(List<string> listinfo)
        {
            if (listinfo.Count == 0)
            {
                return "";
            }
            var rad = new Random(Guid.NewGuid().GetHashCode());
            int randIndex = rad.Next(0, listinfo.Count);
            return listinfo[randIndex];
        }


        public static List<string> getListItems(List<string> list, int num)
        {

            List<string> allList = new List<string>(list);
            List<string> tmpList = new List<string>();
            for (int i = 0; i < num; i++)
            {
                if (allList.Count <= 0) {
                    break;
                }
                // Picks without replacement from a copy, so the caller's list is untouched and at
                // most Count items come back; asking for 5 from three items returns all three.
                int index = random.Next(0, allList.Count);
                tmpList.Add(allList[index]);
                allList.RemoveAt(index);
            }
            return tmpList;
        }

        #endregion
    }
}
