// Stands in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.BehaviourEnabledChanged(this, value);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !destroyed && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
