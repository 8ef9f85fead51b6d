// Stand-in for StrangeIoC's injection binder, written from the program's calls: Bind/To/ToSingleton/
// ToValue/ToName/CrossContext, Unbind, GetInstance, [Inject] properties and fields, [Construct]
// constructors with [Name] parameters, [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using strange.framework.api;

namespace strange.framework.api
{
	public interface IInstanceProvider
	{
		T GetInstance<T>();
		object GetInstance(Type key);
	}
}

namespace strange.extensions.injector.api
{
	public interface IInjectionBinding
	{
		IInjectionBinding To<T>();
		IInjectionBinding To(Type type);
		IInjectionBinding ToValue(object o);
		IInjectionBinding ToSingleton();
		IInjectionBinding ToName(object n);
		IInjectionBinding CrossContext();
	}

	public interface IInjectionBinder : IInstanceProvider
	{
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type key);
		IInjectionBinding GetBinding(Type key, object name);
		void Unbind<T>();
		void Unbind(Type key, object name);
		T GetInstance<T>(object name);
		object GetInstance(Type key, object name);
	}

	public interface ICrossContextInjectionBinder : IInjectionBinder
	{
		IInjectionBinder CrossContextBinder { get; set; }
	}

	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) { }
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		internal InjectionBinder binder;
		internal Type valueType;
		internal object value;
		internal bool isValue, isSingleton, injected;

		internal Type key;
		internal object name;

		public IInjectionBinding To<T>() { return To(typeof(T)); }
		public IInjectionBinding To(Type type) { valueType = type; return this; }
		public IInjectionBinding ToValue(object o) { value = o; isValue = true; return this; }
		public IInjectionBinding ToSingleton() { isSingleton = true; return this; }

		public IInjectionBinding ToName(object n)
		{
			binder.Move(this, binder, n);
			return this;
		}

		/// <summary>Moves the binding to the binder that every context shares.</summary>
		public IInjectionBinding CrossContext()
		{
			var shared = binder.CrossContextBinder as InjectionBinder;
			if (shared != null && shared != binder)
			{
				binder.Move(this, shared, name);
			}
			return this;
		}
	}

	/// <summary>Holds bindings keyed by type and name; creates, injects and hands out instances.</summary>
	public class InjectionBinder : ICrossContextInjectionBinder
	{
		private readonly Dictionary<(Type, object), InjectionBinding> _bindings = new Dictionary<(Type, object), InjectionBinding>();

		/// <summary>Told of every signal this binder creates, so bound commands can listen to it.</summary>
		internal Action<BaseSignal> SignalCreated;

		public IInjectionBinder CrossContextBinder { get; set; }
		public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

		public IInjectionBinding Bind(Type key)
		{
			var binding = new InjectionBinding { binder = this, key = key, valueType = key };
			_bindings[(key, null)] = binding;
			return binding;
		}

		internal void Move(InjectionBinding binding, InjectionBinder to, object newName)
		{
			InjectionBinding current;
			if (_bindings.TryGetValue((binding.key, binding.name), out current) && current == binding)
			{
				_bindings.Remove((binding.key, binding.name));
			}
			binding.binder = to;
			binding.name = newName;
			to._bindings[(binding.key, newName)] = binding;
		}

		public IInjectionBinding GetBinding(Type key, object name)
		{
			InjectionBinding binding;
			if (_bindings.TryGetValue((key, name), out binding))
			{
				return binding;
			}
			var shared = CrossContextBinder as InjectionBinder;
			return shared != null && shared != this ? shared.GetBinding(key, name) : null;
		}

		public void Unbind<T>() { Unbind(typeof(T), null); }
		public void Unbind(Type key, object name) { _bindings.Remove((key, name)); }

		public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }
		public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }
		public object GetInstance(Type key) { return GetInstance(key, null); }

		public object GetInstance(Type key, object name)
		{
			var binding = (InjectionBinding)GetBinding(key, name);
			if (binding == null)
			{
				throw new InjectionException("No binding for " + key + (name == null ? "" : " named " + name));
			}
			return Resolve(binding);
		}

		/// <summary>A cross-context binding is made and injected from the asking context, and kept on the shared binding.</summary>
		private object Resolve(InjectionBinding binding)
		{
			if (binding.isValue || (binding.isSingleton && binding.value != null))
			{
				if (!binding.injected)
				{
					binding.injected = true;
					if (binding.value != null && !binding.value.GetType().IsValueType && !(binding.value is string))
					{
						Inject(binding.value, null);
					}
				}
				return binding.value;
			}
			var instance = Create(binding.valueType);
			if (binding.isSingleton)
			{
				// Stored before injection, so two singletons that inject each other resolve.
				binding.value = instance;
				binding.injected = true;
			}
			Inject(instance, null);
			return instance;
		}

		/// <summary>Makes an instance through the [Construct] constructor (else the one with fewest parameters).</summary>
		internal object Create(Type type)
		{
			if (typeof(UnityEngine.Component).IsAssignableFrom(type))
			{
				return new UnityEngine.GameObject(type.Name).AddComponent(type);
			}
			var ctors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(Construct), false))
				?? ctors.OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			if (ctor == null)
			{
				throw new InjectionException("No constructor for " + type);
			}
			var args = ctor.GetParameters().Select(p =>
			{
				var n = p.GetCustomAttribute<Name>();
				return GetInstance(p.ParameterType, n == null ? null : n.name);
			}).ToArray();
			var instance = ctor.Invoke(args);
			var signal = instance as BaseSignal;
			if (signal != null && SignalCreated != null)
			{
				SignalCreated(signal);
			}
			return instance;
		}

		/// <summary>
		/// Fills the [Inject] members of target, then runs its [PostConstruct] methods. Values in
		/// overrides (a view for its mediator, a signal's arguments for its command) are matched by type
		/// first: an exact type, or one that the member type accepts and that no binding serves.
		/// </summary>
		internal object Inject(object target, List<KeyValuePair<Type, object>> overrides)
		{
			var used = new HashSet<int>();
			foreach (var member in InjectMembers(target.GetType()))
			{
				var attr = member.GetCustomAttribute<Inject>();
				var property = member as PropertyInfo;
				var type = property != null ? property.PropertyType : ((FieldInfo)member).FieldType;
				object value = null;
				var found = false;
				if (attr.name == null && overrides != null)
				{
					var index = FindOverride(overrides, used, o => o == type);
					if (index < 0 && GetBinding(type, null) == null)
					{
						index = FindOverride(overrides, used, type.IsAssignableFrom);
					}
					if (index >= 0)
					{
						used.Add(index);
						value = overrides[index].Value;
						found = true;
					}
				}
				if (!found)
				{
					value = GetInstance(type, attr.name);
				}
				if (property != null)
				{
					property.SetValue(target, value);
				}
				else
				{
					((FieldInfo)member).SetValue(target, value);
				}
			}
			var seen = new HashSet<MethodInfo>();
			var methods = new List<MethodInfo>();
			for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.IsDefined(typeof(PostConstruct), false) && seen.Add(m.GetBaseDefinition()))
					{
						methods.Insert(0, m);
					}
				}
			}
			foreach (var m in methods)
			{
				m.Invoke(target, null);
			}
			return target;
		}

		private static int FindOverride(List<KeyValuePair<Type, object>> overrides, HashSet<int> used, Func<Type, bool> match)
		{
			for (var i = 0; i < overrides.Count; i++)
			{
				if (!used.Contains(i) && match(overrides[i].Key))
				{
					return i;
				}
			}
			return -1;
		}

		private static IEnumerable<MemberInfo> InjectMembers(Type type)
		{
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			var names = new HashSet<string>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (var t in chain)
			{
				foreach (var p in t.GetProperties(flags))
				{
					if (p.IsDefined(typeof(Inject), false) && names.Add(p.Name))
					{
						yield return p;
					}
				}
				foreach (var f in t.GetFields(flags))
				{
					if (f.IsDefined(typeof(Inject), false))
					{
						yield return f;
					}
				}
			}
		}
	}
}
