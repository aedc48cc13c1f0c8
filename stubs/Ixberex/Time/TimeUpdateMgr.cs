// Stand-in for the Ixberex framework (in-house): TimeUpdateMgr and ITimeObserver (game-time ticks for timers).
using System.Collections.Generic;
using UnityEngine;

// In the global namespace: some of the game's observers do not import Ixberex.
public interface ITimeObserver
{
    int GetTickInterval();
    int GetTickCount();
    int GetTotalSeconds();
    void OnStart();
    void OnTick(int count);
    void OnPause();
    void OnResume();
    void OnFinished();
    bool ShouldRemoveWhenAreaChanged();
}

namespace Ixberex
{
    // Once started, ticks each observer every GetTickInterval() seconds of game time. An observer with
    // GetTotalSeconds() > 0 whose GetTickCount() * interval reaches it is removed, then gets OnFinished().
    public class TimeUpdateMgr : TSingleton<TimeUpdateMgr>
    {
        private class Entry
        {
            public ITimeObserver observer;
            public double elapsed;
            public int ticks;
        }

        private readonly List<Entry> m_Entries = new List<Entry>();
        private bool m_Started;
        private bool m_Paused;

        public TimeUpdateMgr()
        {
            FrameworkRunner.AddUpdate(Tick);
        }

        public void AddObserver(ITimeObserver observer)
        {
            if (Find(observer) != null)
            {
                return;
            }
            m_Entries.Add(new Entry { observer = observer });
            observer.OnStart();
        }

        public void RemoveObserver(ITimeObserver observer)
        {
            Entry entry = Find(observer);
            if (entry != null)
            {
                m_Entries.Remove(entry);
            }
        }

        public void Start()
        {
            m_Started = true;
        }

        public void Pause()
        {
            if (m_Paused)
            {
                return;
            }
            m_Paused = true;
            foreach (Entry entry in m_Entries.ToArray())
            {
                entry.observer.OnPause();
            }
        }

        public void Resume()
        {
            if (!m_Paused)
            {
                return;
            }
            m_Paused = false;
            foreach (Entry entry in m_Entries.ToArray())
            {
                entry.observer.OnResume();
            }
        }

        private Entry Find(ITimeObserver observer)
        {
            return m_Entries.Find(e => e.observer == observer);
        }

        private void Tick()
        {
            if (!m_Started || m_Paused)
            {
                return;
            }
            foreach (Entry entry in m_Entries.ToArray())
            {
                if (!m_Entries.Contains(entry))
                {
                    continue;
                }
                ITimeObserver observer = entry.observer;
                int interval = observer.GetTickInterval();
                entry.elapsed += Time.deltaTime;
                while (interval > 0 && entry.elapsed >= interval - 1e-4 && m_Entries.Contains(entry))
                {
                    entry.elapsed -= interval;
                    entry.ticks++;
                    observer.OnTick(entry.ticks);
                    int total = observer.GetTotalSeconds();
                    if (total > 0 && observer.GetTickCount() * interval >= total && m_Entries.Remove(entry))
                    {
                        observer.OnFinished();
                    }
                }
            }
        }
    }
}
