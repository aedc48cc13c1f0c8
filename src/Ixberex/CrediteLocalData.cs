/*
 * Keeps the token balance both as the text field strToken and as a cached BigInteger. It rebuilds
 * the cache from the text after a load or reset, and writes each change back to the text before
 * marking the data dirty.
 */
using RSG;
using UnityObject = UnityEngine.Object;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 储存数据
    /// </summary>
    public class CrediteLocalData : IDataClass

    {
        public string strToken = "0";

        public CrediteLocalData()
        {
            SetDirtyRecorder(CreditsLocalInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            Log.w("InitWithEmptyData");
            
            strToken = "0";
        }
        
        private BigInteger m_TokenCount;
        
        /// <summary>
        /// Builds the cache from strToken on first use if nothing has set it yet.
        /// </summary>
        public BigInteger GetTokens()
        {
            if (m_TokenCount == null)
            {
                m_TokenCount = new BigInteger(strToken);
            }

            return m_TokenCount;
        }
        
        public override void OnDataLoadFinish()
        {
            m_TokenCount = new BigInteger(strToken);
        }

        public void ResetData()
        {
            InitWithEmptyData();
            m_TokenCount = new BigInteger(strToken);
        }
        
        /// <summary>
        /// A negative count subtracts, and the result is clamped at zero, so a balance of 500 plus
        /// -800 becomes 0 and is stored as "0".
        /// </summary>
        public void AddTokenCount(BigInteger count)
        {
            m_TokenCount += count;
            if (m_TokenCount<0)
            {
                m_TokenCount = 0;
            }
            strToken = m_TokenCount.ToString();
            SetDataDirty();
        }
    }
}
