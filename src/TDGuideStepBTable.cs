/*
 * Keeps the guide_step_b table rows in static memory, both keyed by id and in file order. Parse
 * clears both stores and reads each row from the file bytes. It then adds the row, resets it and
 * runs the per-row hook. GetData looks rows up by id.
 */
using Ixberex;using System;
using System.Collections.Generic;
namespace SydaTia.Game
{
	/// <summary>
	/// 引导问题表
	/// </summary>
	public static partial class TDGuideStepBTable
	{
	    /// <summary>
	    /// Ties the table's file name to Parse, so a loader can pass in the file bytes.
	    /// </summary>
	    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "guide_step_b");
	    private static Dictionary<int, TDGuideStepB> m_DataCache = new Dictionary<int, TDGuideStepB>();
	    private static List<TDGuideStepB> m_DataList = new List<TDGuideStepB>();

	    public static TDTableMetaData metaData
	    {
	    	get { return m_MetaData; }
	    }
	    public static void Parse(byte[] fileData)
	    {
	        // Clearing first lets a repeat parse, as in Reload, replace the data instead of adding
	        // to it.
	        m_DataCache.Clear();
	        m_DataList.Clear();
	        DataStreamReader reader = new DataStreamReader(fileData);
	        int rowCount = reader.GetRowCount();

	        // Maps each file column to the row's field slot, so ReadRow matches columns by name.
	        int[] fieldIndex = reader.GetFieldIndex(TDGuideStepB.GetFieldHeadIndex());
	        for(int i = 0; i < rowCount; i++)
	        {
	            TDGuideStepB memberInstance = new TDGuideStepB();
	            memberInstance.ReadRow(reader, fieldIndex);
	            OnAddRow(memberInstance);
	            memberInstance.Reset();
	            CompleteRowAdd(memberInstance);
	        }
	        Log.i("Parse Success TDGuideStepB");
	    }
	    private static void OnAddRow(TDGuideStepB memberInstance)
	    {
	       int ikey = memberInstance.id;
	       // A duplicate id keeps the first row and leaves the later one out of both stores, so
	       // count and dataList stay equal.
	       if (m_DataCache.ContainsKey(ikey))
	       {
	           Log.e(string.Format("Invaild,  TDGuideStepBTable Id already exists {0}", ikey));
	           return;
	       }
	       m_DataCache.Add(ikey, memberInstance);
	       m_DataList.Add(memberInstance);
	    }
	    public static void Reload(byte[] fileData)
	    {
	        Parse(fileData);
	    }

	    public static int count
	    {
	        get { return m_DataCache.Count; }
	    }


	    public static List<TDGuideStepB> dataList
	    {
	        get { return m_DataList; }
	    }

	    public static TDGuideStepB GetData(int key)
	    {
	    	if (m_DataCache.ContainsKey(key))
	    	{
	        	return m_DataCache[key];
	        }
	        // A missing id logs a warning and returns null, so callers must check the result.
	        Log.w(string.Format("Can't find key {0} in TDGuideStepB", key));
	        return null;
	    }
	}
}
