// Stand-in for StrangeIoC's command binder, written from the program's calls: commandBinder.Bind<Signal>()
// or Bind(event key), .To<Command>() (several run in order; InSequence waits for each to finish),
// .Once(), .Pooled(); a fresh command per dispatch, injected with the bindings and the signal's
// arguments (by type) or the event, then Execute; Retain keeps it alive until Release or Fail.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
	public interface ICommand
	{
		void Execute();
	}

	public interface ICommandBinding
	{
		ICommandBinding To<T>();
		ICommandBinding To(Type type);
		ICommandBinding Once();
		ICommandBinding Pooled();
		ICommandBinding InSequence();
	}

	public interface ICommandBinder
	{
		ICommandBinding Bind<T>();
		ICommandBinding Bind(object trigger);
	}
}

namespace strange.extensions.command.impl
{
	public class Command : ICommand
	{
		internal CommandBinder binder;
		internal CommandRun run;

		internal bool retain;
		internal bool cancelled;

		public virtual void Execute()
		{
		}

		/// <summary>Keeps the command alive (and a sequence waiting) until Release or Fail.</summary>
		public virtual void Retain()
		{
			retain = true;
		}

		public virtual void Release()
		{
			retain = false;
			if (binder != null)
			{
				binder.Finished(this, false);
			}
		}

		/// <summary>Ends the command and stops the rest of its sequence.</summary>
		public virtual void Fail()
		{
			retain = false;
			cancelled = true;
			if (binder != null)
			{
				binder.Finished(this, true);
			}
		}
	}

	/// <summary>A command run by an event key: the event and the context dispatcher come injected.</summary>
	public class EventCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IEvent evt { get; set; }
	}

	public class CommandBinding : ICommandBinding
	{
		internal readonly List<Type> commands = new List<Type>();
		internal bool once, sequence;

		public ICommandBinding To<T>() { return To(typeof(T)); }
		public ICommandBinding To(Type type) { commands.Add(type); return this; }
		public ICommandBinding Once() { once = true; return this; }
		public ICommandBinding Pooled() { return this; }
		public ICommandBinding InSequence() { sequence = true; return this; }
	}

	/// <summary>One dispatch working through the commands of a binding.</summary>
	internal class CommandRun
	{
		internal CommandBinding binding;
		internal List<KeyValuePair<Type, object>> args;
		internal int next;
	}

	public class CommandBinder : ICommandBinder
	{
		private readonly Dictionary<object, CommandBinding> _bindings = new Dictionary<object, CommandBinding>();
		private readonly HashSet<BaseSignal> _hooked = new HashSet<BaseSignal>();
		private readonly HashSet<Command> _retained = new HashSet<Command>();

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[PostConstruct]
		public void PostConstruct()
		{
			var binder = injectionBinder as InjectionBinder;
			if (binder != null)
			{
				binder.SignalCreated += Hook;
			}
		}

		public ICommandBinding Bind<T>() { return Bind((object)typeof(T)); }

		/// <summary>
		/// A signal type binds to that signal as the injection binder hands it out (bound as a
		/// singleton here if nothing binds it yet); any other key binds to the context dispatcher.
		/// </summary>
		public ICommandBinding Bind(object trigger)
		{
			CommandBinding binding;
			if (_bindings.TryGetValue(trigger, out binding))
			{
				return binding;
			}
			binding = _bindings[trigger] = new CommandBinding();
			var signalType = trigger as Type;
			if (signalType != null && typeof(BaseSignal).IsAssignableFrom(signalType))
			{
				var existing = injectionBinder.GetBinding(signalType, null) as InjectionBinding;
				if (existing == null)
				{
					injectionBinder.Bind(signalType).ToSingleton();
				}
				else if (existing.value is BaseSignal)
				{
					Hook((BaseSignal)existing.value);
				}
			}
			else
			{
				dispatcher.AddListener(trigger, OnEvent);
			}
			return binding;
		}

		private void Hook(BaseSignal signal)
		{
			if (_bindings.ContainsKey(signal.GetType()) && _hooked.Add(signal))
			{
				signal.CommandHooks += OnSignal;
			}
		}

		private void OnSignal(BaseSignal signal, object[] values)
		{
			var types = signal.ArgTypes;
			var args = new List<KeyValuePair<Type, object>>();
			for (var i = 0; i < values.Length; i++)
			{
				args.Add(new KeyValuePair<Type, object>(types[i], values[i]));
			}
			Trigger(signal.GetType(), args);
		}

		private void OnEvent(IEvent evt)
		{
			Trigger(evt.type, new List<KeyValuePair<Type, object>> { new KeyValuePair<Type, object>(typeof(IEvent), evt) });
		}

		private void Trigger(object key, List<KeyValuePair<Type, object>> args)
		{
			CommandBinding binding;
			if (!_bindings.TryGetValue(key, out binding))
			{
				return;
			}
			if (binding.once)
			{
				_bindings.Remove(key);
			}
			var run = new CommandRun { binding = binding, args = args };
			if (binding.sequence)
			{
				Next(run);
				return;
			}
			foreach (var type in binding.commands.ToArray())
			{
				Execute(type, run);
			}
		}

		private void Next(CommandRun run)
		{
			if (run.next < run.binding.commands.Count)
			{
				Execute(run.binding.commands[run.next++], run);
			}
		}

		private void Execute(Type type, CommandRun run)
		{
			var binder = (InjectionBinder)injectionBinder;
			var command = (Command)binder.Create(type);
			binder.Inject(command, run.args);
			command.binder = this;
			command.run = run;
			_retained.Add(command);
			command.Execute();
			if (!command.retain && _retained.Contains(command))
			{
				Finished(command, command.cancelled);
			}
		}

		internal void Finished(Command command, bool failed)
		{
			if (!_retained.Remove(command))
			{
				return;
			}
			if (command.run.binding.sequence && !failed)
			{
				Next(command.run);
			}
		}
	}

	/// <summary>The command binder that signal contexts bind; signals and event keys both work on the plain one.</summary>
	public class SignalCommandBinder : CommandBinder
	{
	}
}
