using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// A row of the guide tables, of which only the key column is known.
    /// </summary>
    public class TDGuideStepB
    {
        private EInt m_Id = 0;

        public int id
        {
            get { return m_Id; }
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
                        m_Id = dataR.ReadInt();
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

    /// <summary>
    /// A row of the guide speed table: the same key column.
    /// </summary>
    public class TDGuideSpeed : TDGuideStepB
    {
    }
}
