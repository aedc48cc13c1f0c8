// Stand-in for the Ixberex framework's UI: modules and the login/platform panel bases.
using UnityEngine;

namespace Ixberex
{
    public abstract class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }

    public class BaseLoginPanel : AbstractPanel
    {
    }

    public class BasePlatformPanel : AbstractPanel
    {
    }
}
