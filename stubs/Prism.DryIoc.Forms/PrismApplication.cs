// Stand-in for Prism.DryIoc.Forms: PrismApplication over a small container with constructor
// injection (the public constructor with the most parameters), transient and singleton
// registrations, and per-call overrides.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null) : base(platformInitializer) { }

        protected override IContainerExtension CreateContainerExtension() => new DryIocContainerExtension();
    }

    public class DryIocContainerExtension : IContainerExtension
    {
        private readonly Dictionary<Type, Func<DryIocContainerExtension, (Type, object)[], object>> _registrations =
            new Dictionary<Type, Func<DryIocContainerExtension, (Type, object)[], object>>();

        public IContainerRegistry Register(Type from, Type to)
        {
            _registrations[from] = (container, overrides) => container.Create(to, overrides);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            object instance = null;
            // Unlike DryIoc, this creates the singleton without a lock, so two threads can each
            // make one. Overrides used then stay in it.
            _registrations[from] = (container, overrides) => instance ?? (instance = container.Create(to, overrides));
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _registrations[type] = (container, overrides) => instance;
            return this;
        }

        public object Resolve(Type type, params (Type Type, object Instance)[] overrides)
        {
            var match = overrides.FirstOrDefault(entry => entry.Type == type);
            if (match.Type != null)
            {
                return match.Instance;
            }
            return _registrations.TryGetValue(type, out var factory) ? factory(this, overrides) : Create(type, overrides);
        }

        private object Create(Type type, (Type, object)[] overrides)
        {
            if (type.IsAbstract)
            {
                throw new InvalidOperationException($"Nothing is registered for {type}.");
            }
            // The longest constructor whose parameters can all be resolved.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length)
                .First(c => c.GetParameters().All(p => CanResolve(p.ParameterType, overrides)));
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, overrides)).ToArray();
            return constructor.Invoke(arguments);
        }

        private bool CanResolve(Type type, (Type Type, object)[] overrides) =>
            overrides.Any(entry => entry.Type == type) || _registrations.ContainsKey(type) || (type.IsClass && !type.IsAbstract && type != typeof(string));
    }
}
