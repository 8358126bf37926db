// Stand-in for Zenject's IInitializable, ITickable and ILateTickable (the DI library cannot be had here): called by SceneContext for BindInterfacesAndSelfTo bindings.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }
}
