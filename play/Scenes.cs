using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as their scene files would: every object's fields are set
/// before it wakes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("MainMenuLevelSG_ENG", () => MainMenu(Language.Inglese));
        Host.RegisterScene("MainMenuLevelSG_ITA", () => MainMenu(Language.Italiano));
        Host.RegisterScene("GameLevelSG", GameLevel);
        Host.RegisterScene("TESTloadAllLevel", () =>
        {
            GameObject test = Asleep("TESTloadAllLevel");
            test.AddComponent<TESTloadAllLevel>();
            test.SetActive(true);
        });
    }

    static void MainMenu(Language language)
    {
        GameObject global = Asleep("SpaceEncounterData");
        global.AddComponent<LoadSpaceEncounterData_global>().language = language;
        global.SetActive(true);

        GameObject menu = Asleep("MainMenu");
        menu.AddComponent<MenuGestor>();
        menu.AddComponent<VocalGestorMainMenu>();
        menu.SetActive(true);
    }

    static void GameLevel()
    {
        GameObject camera = new GameObject();
        camera.name = "Camera";
        GameObject star = new GameObject();
        star.name = "Stella";

        GameObject scripts = Asleep("Scripts");
        scripts.tag = "Scripts";
        GameGestor game = scripts.AddComponent<GameGestor>();
        game.pointsTxt = Hud<Text>("Punti");
        game.gradoTxt = Hud<Text>("Grado");
        game.galaxyTxt = Hud<Text>("Galassia");
        game.NemiciTxt = Hud<Text>("Nemici");
        game.NemiciDTxt = Hud<Text>("NemiciDistrutti");
        game.NemiciFTxt = Hud<Text>("NemiciFuggiti");
        game.LifeTxt = Hud<Text>("Vita");
        game.LifeBar = Hud<Image>("BarraVita");
        game.GunBar = Hud<Image>("BarraArma");
        scripts.AddComponent<SpawnerEnemyGestor>();
        LevelBuilder builder = scripts.AddComponent<LevelBuilder>();
        builder.myCamera = camera;
        builder.star = star;
        scripts.SetActive(true);
    }

    static GameObject Asleep(string name)
    {
        GameObject gameObject = new GameObject();
        gameObject.name = name;
        gameObject.SetActive(false);
        return gameObject;
    }

    static T Hud<T>(string name) where T : Component, new()
    {
        GameObject gameObject = new GameObject();
        gameObject.name = name;
        return gameObject.AddComponent<T>();
    }
}
