namespace Ixberex
{
    /// <summary>
    /// Owns the saving of CrediteLocalData: loads it when created and writes it at the end of any
    /// frame that marked it dirty.
    /// </summary>
    public class CreditsLocalInfoMgr
    {
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder(DataClassHandler<CrediteLocalData>.Save);

        public CreditsLocalInfoMgr()
        {
            Log.i("Credits tokens: " + DataClassHandler<CrediteLocalData>.data.GetTokens());
        }
    }
}
