using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Only the key column of this table is known.
    /// </summary>
    public class TDGuideSpeed
    {
        private EInt m_Id = 0;

        public int id
        {
            get { return (int)m_Id; }
        }

        public void Reset()
        {
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int i = 0;
            while ((i = dataR.MoreFieldOnRow()) != -1)
            {
                switch (filedIndex[i])
                {
                    case 0:
                        m_Id = (EInt)dataR.ReadInt();
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(1);
            fieldHeadIndex.Add("Id", 0);
            return fieldHeadIndex;
        }
    }
}
