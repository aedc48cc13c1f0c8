// Stand-in for the Ixberex framework (in-house): saved data (DataDirtyRecorder, DataDirtyHandler, IDataClass, DataClassHandler).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Ixberex
{
    // Runs its write action once at the end of any frame in which it was marked dirty.
    public class DataDirtyRecorder
    {
        private static readonly List<DataDirtyRecorder> s_Marked = new List<DataDirtyRecorder>();

        private readonly Action m_Write;
        private bool m_Dirty;

        static DataDirtyRecorder()
        {
            EngineHost.ResetHooks += () =>
            {
                foreach (DataDirtyRecorder recorder in s_Marked)
                {
                    recorder.m_Dirty = false;
                }
                s_Marked.Clear();
            };
        }

        public DataDirtyRecorder(Action write)
        {
            m_Write = write;
        }

        public void MarkDirty()
        {
            if (m_Dirty)
            {
                return;
            }
            m_Dirty = true;
            s_Marked.Add(this);
            FrameworkRunner.Ensure();
        }

        // Called by the framework's hidden behaviour in LateUpdate (and when the application quits).
        internal static void FlushAll()
        {
            DataDirtyRecorder[] marked = s_Marked.ToArray();
            s_Marked.Clear();
            foreach (DataDirtyRecorder recorder in marked)
            {
                recorder.m_Dirty = false;
                try
                {
                    recorder.m_Write();
                }
                catch (Exception e)
                {
                    Log.e("Saving data failed: " + e);
                }
            }
        }
    }

    // Base of saved data objects: SetDataDirty asks the recorder to save at the end of the frame.
    public class DataDirtyHandler
    {
        [NonSerialized]
        private DataDirtyRecorder m_Recorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.MarkDirty();
            }
        }
    }

    // Base of data saved through DataClassHandler (a class, despite the name).
    public abstract class IDataClass : DataDirtyHandler
    {
        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }

    // The one T of the process, kept as JSON in <persistentDataPath>/<T>.json.
    public static class DataClassHandler<T> where T : IDataClass, new()
    {
        private static T s_Data;

        static DataClassHandler()
        {
            EngineHost.ResetHooks += () => s_Data = null;
        }

        public static T data
        {
            get
            {
                if (s_Data == null)
                {
                    Load();
                }
                return s_Data;
            }
        }

        public static void Save()
        {
            File.WriteAllText(FilePath(), JsonUtility.ToJson(data));
        }

        private static void Load()
        {
            string path = FilePath();
            T loaded = new T();
            s_Data = loaded;
            if (File.Exists(path))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), loaded);
                loaded.OnDataLoadFinish();
            }
            else
            {
                loaded.InitWithEmptyData();
                loaded.OnDataLoadFinish();
                Save();
            }
        }

        private static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
        }
    }
}
