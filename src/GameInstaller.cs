/*
 * Registers the scene's dependencies with Zenject: plain classes that the container creates once,
 * settings assets loaded from Resources by name, and scene components assigned in the inspector.
 * BindInterfacesAndSelfTo also exposes a class under its interfaces, and that is how Zenject
 * reaches the IInitializable ones, such as GameplayModeFsm, to call their Initialize.
 */
using UnityEngine;
using Zenject;

/// <summary>
/// Binds the game's services, strategies, data assets and the main scene's components.
/// </summary>
public class GameInstaller : MonoInstaller
{
    /// <summary>
    /// Scene objects wired in the inspector; they exist before the container does, so they are
    /// bound as the given instances rather than created.
    /// </summary>
    [SerializeField] Board board;
    [SerializeField] GameplayInput input;
    [SerializeField] CharacterMetaPool poolCharacters;
    [SerializeField] CharacterPartMetaPool poolParts;
    [SerializeField] CloverRainGenerator clovers;
    [SerializeField] WorldLoader worldLoader;
    [SerializeField] SynthPlayer synthPlayer;

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<JsonSaveProvider>().AsSingle();
        Container.BindInterfacesAndSelfTo<Profile>().AsSingle();
        Container.Bind<Player>().AsSingle();
        Container.Bind<CharacterQueue>().AsSingle();
        Container.Bind<HeroChanger>().AsSingle();
        Container.Bind<GameFsm>().AsSingle();
        Container.Bind<GuiMgr>().AsSingle();
        Container.Bind<TutorialController>().AsSingle();
        Container.Bind<ArrowKeysEvents>().AsSingle();
        Container.Bind<BackgroundEvents>().AsSingle();
        Container.Bind<Loader>().AsSingle();
        Container.Bind<CameraController>().AsSingle();
        // Unlike the plain-bound services around them, these three are also bound under their
        // interfaces, so other classes can depend on those interfaces.
        Container.BindInterfacesAndSelfTo<ScreenHelper>().AsSingle();
        Container.BindInterfacesAndSelfTo<TimerController>().AsSingle();
        Container.BindInterfacesAndSelfTo<QualitySetter>().AsSingle();

        // Resources.Load returns null when no asset of that type has that name in a Resources
        // folder, so each name must match its asset file.
        Container.Bind<Difficulty>().FromInstance(Resources.Load<Difficulty>("Difficulty"));
        Container.Bind<ModeFightSettings>().FromInstance(Resources.Load<ModeFightSettings>("ModeFightSettings"));
        Container.Bind<RepoModeChance>().FromInstance(Resources.Load<RepoModeChance>("RepoModeChance"));
        Container.Bind<RepoQuests>().FromInstance(Resources.Load<RepoQuests>("RepoQuests"));
        Container.Bind<RepoWorlds>().FromInstance(Resources.Load<RepoWorlds>("RepoWorlds"));
        Container.Bind<RepoHeroesAll>().FromInstance(Resources.Load<RepoHeroesAll>("RepoHeroesAll"));
        Container.Bind<RepoHeroRarity>().FromInstance(Resources.Load<RepoHeroRarity>("RepoHeroRarity"));

        Container.Bind<Board>().FromInstance(board);
        Container.Bind<GameplayInput>().FromInstance(input);
        Container.Bind<CharacterMetaPool>().FromInstance(poolCharacters);
        Container.Bind<CharacterPartMetaPool>().FromInstance(poolParts);
        Container.Bind<CloverRainGenerator>().FromInstance(clovers);
        Container.Bind<WorldLoader>().FromInstance(worldLoader);
        Container.Bind<SynthPlayer>().FromInstance(synthPlayer);

        // There is one instance per strategy class for the whole scene, so a mode's fields persist
        // between its Enter calls; GameplayModeRun relies on this to build its jump handlers only
        // once.
        Container.Bind<GameplayModeOneChar>().AsSingle();
        Container.Bind<GameplayModeBossFight>().AsSingle();
        Container.Bind<GameplayModeRun>().AsSingle();
        Container.Bind<GameplayModeRain>().AsSingle();
        Container.Bind<GameplayModeContinue>().AsSingle();

        Container.BindInterfacesAndSelfTo<QuestFactory>().AsSingle();
        Container.BindInterfacesAndSelfTo<QuestCtrl>().AsSingle();
        Container.BindInterfacesAndSelfTo<GameplayModeController>().AsSingle();
        // Bound last: its Initialize leaves Boot for the menu once everything else is initialized.
        Container.BindInterfacesAndSelfTo<GameplayModeFsm>().AsSingle();
    }
}
