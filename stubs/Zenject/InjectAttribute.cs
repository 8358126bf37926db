// Stand-in for Zenject's [Inject] attribute (the DI library cannot be had here): marks fields and properties the container fills.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
