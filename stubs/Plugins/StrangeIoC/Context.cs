// Stand-in for StrangeIoC's contexts, written from the program's calls: Context / CrossContext /
// MVCSContext with Start (core components, mapBindings, postBindings, Launch), the binders as
// fields, the shared cross-context binder, dispatcher and bridge, and ContextView.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
	public enum ContextKeys
	{
		CONTEXT,
		CONTEXT_VIEW,
		CONTEXT_DISPATCHER,
		CROSS_CONTEXT_DISPATCHER
	}

	[Flags]
	public enum ContextStartupFlags
	{
		AUTOMATIC = 0,
		MANUAL_MAPPING = 1,
		MANUAL_LAUNCH = 2
	}

	public interface IContext
	{
		IContext Start();
		void Launch();
		void AddView(object view);
		void RemoveView(object view);
	}
}

namespace strange.extensions.context.impl
{
	/// <summary>
	/// Constructing a context binds its core components; unless the flags say manual, it then starts
	/// (instantiates them, maps bindings, posts) and launches. The first live context is firstContext;
	/// views with no ContextView above them join a context that mediates their type, else the first.
	/// </summary>
	public class Context : IContext
	{
		public static IContext firstContext;

		private static readonly List<Context> Live = new List<Context>();

		public object contextView;
		protected ContextStartupFlags autoStartup;

		public Context()
		{
		}

		public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC)
		{
		}

		public Context(object view, bool autoMapping)
			: this(view, autoMapping ? ContextStartupFlags.AUTOMATIC : ContextStartupFlags.MANUAL_MAPPING | ContextStartupFlags.MANUAL_LAUNCH)
		{
		}

		public Context(object view, ContextStartupFlags flags)
		{
			Live.RemoveAll(c => !c.Alive);
			if (firstContext == null || !((Context)firstContext).Alive)
			{
				firstContext = this;
			}
			Live.Add(this);
			contextView = view;
			autoStartup = flags;
			addCoreComponents();
			if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0)
			{
				Start();
			}
		}

		private bool Alive
		{
			get
			{
				var view = contextView as UnityEngine.Object;
				return view != null;
			}
		}

		public virtual IContext Start()
		{
			instantiateCoreComponents();
			mapBindings();
			postBindings();
			if ((autoStartup & ContextStartupFlags.MANUAL_LAUNCH) == 0)
			{
				Launch();
			}
			return this;
		}

		public virtual void Launch()
		{
		}

		protected virtual void addCoreComponents()
		{
		}

		protected virtual void instantiateCoreComponents()
		{
		}

		protected virtual void mapBindings()
		{
		}

		protected virtual void postBindings()
		{
		}

		public virtual void AddView(object view)
		{
		}

		public virtual void RemoveView(object view)
		{
		}

		internal virtual bool Mediates(Type viewType)
		{
			return false;
		}

		/// <summary>The context of the nearest ContextView above the view, else one that mediates its type, else the first.</summary>
		internal static Context Find(Component view)
		{
			for (var t = view.transform; t != null; t = t.parent)
			{
				var contextView = t.GetComponent<ContextView>();
				if (contextView != null && contextView.context is Context)
				{
					return (Context)contextView.context;
				}
			}
			Live.RemoveAll(c => !c.Alive);
			return Live.Find(c => c.Mediates(view.GetType())) ?? firstContext as Context;
		}
	}

	public class CrossContext : Context
	{
		public ICrossContextInjectionBinder injectionBinder;
		public IEventDispatcher crossContextDispatcher;
		public CrossContextBridge crossContextBridge;

		public CrossContext()
		{
		}

		public CrossContext(object view) : base(view)
		{
		}

		public CrossContext(object view, bool autoMapping) : base(view, autoMapping)
		{
		}

		public CrossContext(object view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		/// <summary>The first context makes the binder, dispatcher and bridge that all contexts share; the others take them.</summary>
		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			var binder = new InjectionBinder();
			injectionBinder = binder;
			var first = firstContext as CrossContext;
			if (first == null || first == this)
			{
				binder.CrossContextBinder = new InjectionBinder();
				crossContextDispatcher = new CrossContextDispatcher();
				crossContextBridge = new CrossContextBridge { dispatcher = (CrossContextDispatcher)crossContextDispatcher };
			}
			else
			{
				binder.CrossContextBinder = first.injectionBinder.CrossContextBinder;
				crossContextDispatcher = first.crossContextDispatcher;
				crossContextBridge = first.crossContextBridge;
			}
			injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
			injectionBinder.Bind<IEventDispatcher>().ToValue(crossContextDispatcher).ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER);
		}
	}

	/// <summary>Event keys (or types) bound here travel from a context's dispatcher to every other context.</summary>
	public class CrossContextBridge
	{
		internal CrossContextDispatcher dispatcher;

		public void Bind<T>()
		{
			Bind(typeof(T));
		}

		public void Bind(object key)
		{
			dispatcher.bridge.Add(key);
		}
	}

	public class MVCSContext : CrossContext
	{
		public ICommandBinder commandBinder;
		public IEventDispatcher dispatcher;
		public IMediationBinder mediationBinder;

		public MVCSContext()
		{
		}

		public MVCSContext(MonoBehaviour view) : base(view)
		{
		}

		public MVCSContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
		{
		}

		public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
			injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
			injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
			var view = contextView as Component;
			if (view != null)
			{
				injectionBinder.Bind<GameObject>().ToValue(view.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
			}
		}

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			dispatcher = injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
			var own = dispatcher as EventDispatcher;
			var cross = crossContextDispatcher as CrossContextDispatcher;
			if (own != null && cross != null)
			{
				own.crossContext = cross;
				cross.contexts.Add(own);
			}
			commandBinder = injectionBinder.GetInstance<ICommandBinder>();
			mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
		}

		internal override bool Mediates(Type viewType)
		{
			var binder = mediationBinder as MediationBinder;
			return binder != null && binder.HasBinding(viewType);
		}

		/// <summary>Registers the view and the not yet registered views below it (inactive ones too; the mediators of
		/// one that has not woken yet come after its own Awake).</summary>
		public override void AddView(object view)
		{
			var strangeView = view as View;
			if (strangeView != null)
			{
				if (strangeView.context != null)
				{
					return;
				}
				strangeView.context = this;
				mediationBinder.Trigger(true, strangeView);
				foreach (var child in strangeView.GetComponentsInChildren<View>(true))
				{
					if (child.context == null)
					{
						AddView(child);
					}
				}
				return;
			}
			mediationBinder.Trigger(true, (IView)view);
		}

		public override void RemoveView(object view)
		{
			var strangeView = view as View;
			if (strangeView != null)
			{
				strangeView.context = null;
			}
			mediationBinder.Trigger(false, (IView)view);
		}
	}

	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }
	}
}
