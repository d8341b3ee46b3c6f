// Replaces strangeioc (strange.extensions.injector): written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding
    {
        internal readonly Type key;
        internal object name;
        internal Type concrete;
        internal object value;
        internal bool singleton;

        internal InjectionBinding(Type key)
        {
            this.key = key;
            concrete = key;
        }

        public InjectionBinding To<T>()
        {
            concrete = typeof(T);
            return this;
        }

        public InjectionBinding ToSingleton()
        {
            singleton = true;
            return this;
        }

        public InjectionBinding ToValue(object o)
        {
            value = o;
            return this;
        }

        public InjectionBinding ToName(object n)
        {
            name = n;
            return this;
        }
    }

    public class InjectionBinder
    {
        private readonly List<InjectionBinding> _bindings = new List<InjectionBinding>();

        // Bind<T>() alone binds T to itself: each injection gets a new T.
        public InjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        internal InjectionBinding Bind(Type key)
        {
            InjectionBinding binding = new InjectionBinding(key);
            _bindings.Add(binding);
            return binding;
        }

        internal void Unbind(InjectionBinding binding)
        {
            _bindings.Remove(binding);
        }

        // A new instance of type with its [Inject] properties filled (commands are made this way).
        internal object Create(Type type)
        {
            object instance = Activator.CreateInstance(type);
            Inject(instance);
            return instance;
        }

        internal void Inject(object target)
        {
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                InjectAttribute inject = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
                if (inject != null)
                {
                    property.SetValue(target, GetInstance(property, inject.name, target));
                }
            }
        }

        private object GetInstance(PropertyInfo property, object name, object target)
        {
            Type type = property.PropertyType;
            InjectionBinding binding = _bindings.FindLast(b => b.key == type && Equals(b.name, name));
            if (binding == null)
            {
                throw new InvalidOperationException("Injection: no binding for " + type.FullName
                    + (name == null ? "" : " named " + name) + ", needed by [Inject] " + property.Name
                    + " of " + target.GetType().FullName);
            }
            if (binding.value != null)
            {
                return binding.value;
            }
            if (!binding.singleton)
            {
                return Create(binding.concrete);
            }
            // The singleton is stored before its own injection, so a cycle back to it finds it.
            binding.value = Activator.CreateInstance(binding.concrete);
            Inject(binding.value);
            return binding.value;
        }
    }
}
