// Stand-in for the Ixberex framework (in-house): Timer, which calls back once after a number of seconds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class Timer : TMonoSingleton<Timer>
    {
        private class Post
        {
            public int id;
            public Action<int> callback;
            public double remaining;
            public int frame;
        }

        private readonly List<Post> m_Posts = new List<Post>();
        private int m_NextId;

        // Calls callback with the returned id once `seconds` have passed.
        public int Post2Really(Action<int> callback, float seconds)
        {
            var post = new Post { id = ++m_NextId, callback = callback, remaining = seconds, frame = Time.frameCount };
            m_Posts.Add(post);
            return post.id;
        }

        private void Update()
        {
            foreach (Post post in m_Posts.ToArray())
            {
                if (post.frame >= Time.frameCount)
                {
                    continue;
                }
                post.remaining -= Time.unscaledDeltaTime;
                if (post.remaining <= 1e-4)
                {
                    m_Posts.Remove(post);
                    post.callback(post.id);
                }
            }
        }
    }
}
