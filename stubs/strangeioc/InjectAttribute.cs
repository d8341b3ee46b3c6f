// Replaces strangeioc (its global [Inject] attribute): written for this project from its callers in src/.
using System;

// Marks a public property that the injection binder fills; the optional name picks a named binding (e.g. ContextKeys.CONTEXT_VIEW).
[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(object name)
    {
        this.name = name;
    }

    public object name { get; private set; }
}
