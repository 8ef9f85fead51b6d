namespace Scripts.Common
{
    /// <summary>
    /// The game's base view: a StrangeIoC view (it joins its context on Awake/Start, so its
    /// [Inject] properties are filled) whose Unity messages subclasses extend with base calls.
    /// </summary>
    public class View : strange.extensions.mediation.impl.View
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
