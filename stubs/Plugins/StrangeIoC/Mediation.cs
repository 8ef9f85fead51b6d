// Stand-in for StrangeIoC's mediation, written from the program's calls: a View (MonoBehaviour)
// registers with its context when it wakes and leaves when destroyed; mediationBinder.Bind<View>()
// .To<Mediator>() adds the mediator to the view's GameObject once the view's Awake is done, injects
// it (the view included) and calls OnRegister, and OnRemove when the view goes.
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
	public interface IView
	{
	}

	public interface IMediationBinding
	{
		IMediationBinding To<T>();
		IMediationBinding To(Type type);
	}

	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();
		IMediationBinding Bind(Type viewType);
		void Trigger(bool add, IView view);
	}
}

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour, IView
	{
		/// <summary>The context that this view joined, null before it did.</summary>
		internal Context context;

		/// <summary>Whether the engine's call of its Awake has returned.</summary>
		internal bool awoken;

		/// <summary>A view is injected when it joins its context in base.Awake(); its mediators come right after
		/// the engine's call of its Awake returns, so the signals and fields it makes after base.Awake() are
		/// there when they register.</summary>
		static View()
		{
			EngineLoop.AfterAwake += behaviour =>
			{
				var view = behaviour as View;
				if (view == null)
				{
					return;
				}
				view.awoken = true;
				var context = view.context as MVCSContext;
				if (context == null)
				{
					return;
				}
				try
				{
					((MediationBinder)context.mediationBinder).Mediate(view);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			};
		}

		protected virtual void Awake()
		{
			Register();
		}

		/// <summary>A view that woke before any context existed tries again here.</summary>
		protected virtual void Start()
		{
			Register();
		}

		protected virtual void OnDestroy()
		{
			if (context != null)
			{
				context.RemoveView(this);
			}
		}

		private void Register()
		{
			if (context == null)
			{
				var found = Context.Find(this);
				if (found != null)
				{
					found.AddView(this);
				}
			}
		}
	}

	public class Mediator : MonoBehaviour
	{
		public virtual void PreRegister()
		{
		}

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}

	public class EventMediator : Mediator
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class MediationBinding : IMediationBinding
	{
		internal readonly List<Type> mediators = new List<Type>();

		public IMediationBinding To<T>() { return To(typeof(T)); }
		public IMediationBinding To(Type type) { mediators.Add(type); return this; }
	}

	public class MediationBinder : IMediationBinder
	{
		private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
		private readonly Dictionary<IView, List<Mediator>> _mediators = new Dictionary<IView, List<Mediator>>();

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public IMediationBinding Bind<T>() { return Bind(typeof(T)); }

		public IMediationBinding Bind(Type viewType)
		{
			MediationBinding binding;
			if (!_bindings.TryGetValue(viewType, out binding))
			{
				_bindings[viewType] = binding = new MediationBinding();
			}
			return binding;
		}

		internal bool HasBinding(Type viewType)
		{
			return _bindings.ContainsKey(viewType);
		}

		/// <summary>On add: injects the view, then (once it has woken) makes, injects and registers its mediators; on
		/// remove: OnRemove and drops them.</summary>
		public void Trigger(bool add, IView view)
		{
			var binder = (InjectionBinder)injectionBinder;
			if (!add)
			{
				List<Mediator> list;
				if (_mediators.TryGetValue(view, out list))
				{
					_mediators.Remove(view);
					foreach (var mediator in list)
					{
						mediator.OnRemove();
						if (mediator != null)
						{
							UnityEngine.Object.Destroy(mediator);
						}
					}
				}
				return;
			}
			binder.Inject(view, null);
			var strangeView = view as View;
			if (strangeView == null || strangeView.awoken)
			{
				Mediate(view);
			}
		}

		/// <summary>Makes, injects and registers the view's mediators, once.</summary>
		internal void Mediate(IView view)
		{
			var binder = (InjectionBinder)injectionBinder;
			MediationBinding binding;
			if (_mediators.ContainsKey(view) || !_bindings.TryGetValue(view.GetType(), out binding) || binding.mediators.Count == 0)
			{
				return;
			}
			var mediators = _mediators[view] = new List<Mediator>();
			var overrides = new List<KeyValuePair<Type, object>> { new KeyValuePair<Type, object>(view.GetType(), view) };
			foreach (var type in binding.mediators)
			{
				var mediator = (Mediator)((MonoBehaviour)view).gameObject.AddComponent(type);
				mediators.Add(mediator);
				binder.Inject(mediator, overrides);
				mediator.PreRegister();
				mediator.OnRegister();
			}
		}
	}
}
