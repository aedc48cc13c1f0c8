/*
 * Holds the saved game as three parts, each stored as JSON in its own file under
 * Application.persistentDataPath. Init must run before any getter, since the getters read the
 * parts it creates. For each part, Init creates it, attaches the shared recorder, and then either
 * reads the part's file or, when there is no file, applies the part's defaults. Only after all
 * three are ready does it call each part's own Init.
 */
using System.IO;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved game: player info, shop and statistics.
    /// </summary>
    public class GameData
    {
        public PlayerInfoData playerInfoData;
        public ShopData shopData;
        public StaticsData staticsData;
    }

    /// <summary>
    /// Loads the saved game, or gives a new player its defaults, and writes each part as JSON under
    /// Application.persistentDataPath at the end of any frame that marked it dirty.
    /// </summary>
    public class GameDataMgr : TSingleton<GameDataMgr>
    {
        private GameData m_GameData;

        public void Init()
        {
            // One recorder serves all three parts, so a change to any part leads to Save, and Save
            // rewrites every file.
            DataDirtyRecorder recorder = new DataDirtyRecorder(Save);
            bool isNew;
            m_GameData = new GameData();

            m_GameData.playerInfoData = Load<PlayerInfoData>(recorder, out isNew);
            if (isNew)
            {
                // Defaults apply only when the part has no file. When a file exists, fields
                // missing from its JSON keep the values that new PlayerInfoData() gave them.
                m_GameData.playerInfoData.SetDefaultValue();
            }

            m_GameData.shopData = Load<ShopData>(recorder, out isNew);
            if (isNew)
            {
                m_GameData.shopData.SetDefaultValue();
            }

            m_GameData.staticsData = Load<StaticsData>(recorder, out isNew);
            if (isNew)
            {
                m_GameData.staticsData.SetDefaultValue();
            }

            // Runs only after all three parts exist, so each part's Init can see fully loaded or
            // defaulted data.
            m_GameData.playerInfoData.Init();
            m_GameData.shopData.Init();
            m_GameData.staticsData.Init();
        }

        public void Save()
        {
            Write(m_GameData.playerInfoData);
            Write(m_GameData.shopData);
            Write(m_GameData.staticsData);
        }

        public GameData GetGameData()
        {
            return m_GameData;
        }

        public PlayerInfoData GetPlayerInfoData()
        {
            return m_GameData.playerInfoData;
        }

        public ShopData GetShopData()
        {
            return m_GameData.shopData;
        }

        public StaticsData GetStaticsData()
        {
            return m_GameData.staticsData;
        }

        private static string GetPath(object data)
        {
            // The file is named after the runtime type, so ShopData is stored as ShopData.json.
            // Renaming a data class therefore leaves its old save unread.
            return Path.Combine(Application.persistentDataPath, data.GetType().Name + ".json");
        }

        private static T Load<T>(DataDirtyRecorder recorder, out bool isNew) where T : DataDirtyHandler, new()
        {
            T data = new T();
            // The recorder is attached before the file is read. FromJsonOverwrite fills this same
            // object, so the recorder is not lost.
            data.SetDirtyRecorder(recorder);
            string path = GetPath(data);
            isNew = !File.Exists(path);
            if (!isNew)
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(path), data);
            }
            return data;
        }

        private static void Write(DataDirtyHandler data)
        {
            // Replaces the whole file with the part's current serialized fields.
            File.WriteAllText(GetPath(data), JsonUtility.ToJson(data));
        }
    }
}
