/*
 * Holds the folder and file-name fragments from which sound and music resource paths are built, as
 * one class of string fields with no behaviour. The three root folders and HyperSpaceSound have no
 * leading slash, while the other values begin with one, so they read as segments placed after a
 * root. For example, MusicPath plus MusicMenuPath gives "Sounds/Music/MainMenu/". Several
 * fragments end in a file-name stem such as "Credits0_" or "Velocity0_" instead of a slash, so the
 * rest of the file name is added after them.
 */
using UnityEngine;

public class PathClass {
    /// <summary>
    /// These are public instance fields with initializers, not constants, so each new PathClass
    /// starts with these defaults and any code holding it can overwrite them. The inline comments
    /// group the values into menu phrases, game phrases and music, and HyperSpaceSound already
    /// forms a complete path by itself.
    /// </summary>
    public string
          FrasiGamePath = "Sounds/Frasi_gioco/",
          FrasiMenuPath = "Sounds/Frasi_menu/",
          MusicPath = "Sounds/Music",
          // Path frasi menu
          GameModePath = "/GameMode/",
          GameModeStartPath = "/StartNewGameMode/",
          GameModeStartConfirm = "/GameModeStartConfirm/",
          CreditsPath = "/Credits/Credits0_",
          SelectShipsPath = "/SelectShip/",
          NavicellePath = "/SpaceShipsNames/",
          Confirm = "/Confirm/Confirm0_",
          VelShip = "/SpaceShipsParameters/Velocity0_",
          ShShip = "/SpaceShipsParameters/Shields0_",
          WPShip = "/SpaceShipsParameters/WeaponPower0_",
          WRShip = "/SpaceShipsParameters/WeaponRateo0_",
          HighP = "/SpaceShipsParameters/Parameters/High0_",
          MedP = "/SpaceShipsParameters/Parameters/Medium0_",
          LowP = "/SpaceShipsParameters/Parameters/Low0_",
          LoadSavePath = "/LoadSave/LoadSave0_",
          LoadingInProgress = "/Loading/Loading0_",
          // Path frasi Game
          TutorialGame = "/TutorialGame/",
          GoodLuck = "/GoodLuck/",
          GameIntro = "/FrasiInizioGioco/",
          GameIntroEnter = "/FrasiInizioGioco/IntroArrived/",
          GameIntroEsc = "/FrasiInizioGioco/EscArrived/",
          GameStartConfirm = "/ConfirmStartMission/ConfirmStartMission",
          GameEsc = "/FrasiFineGioco",
          GameEscNextGalaxy = "/NextGalaxy/",
          GameEscGameOver = "/FrasiFineGioco/GameOver/",
          GameEscCongratulationEndGamemode = "/GameModeEnd/GameModeEnd",
          GameEscReturnToMain = "/ReturnToMainMenu/ReturnToMainMenu",
          GameEscGoToNextMission = "/GoToNextMission/GoToNextMission",
          GameEscReadyToHyperS = "/HyperSpaceReady/HyperSpaceReady0_",
          HyperSpaceSound = "Sounds/HyperSpace/HyperSpace0", // Frase generica di ogni livello
          GamePaused = "/GamePaused/PauseIntro",
          GamePromotion = "/Promozione/",
          GradiPlayer = "/GradiPlayer/",
          WaveType = "/WaveType/",
          OnRadarEnter = "/OnRadarEnter/",
          OnRadarEsc = "/OnRadarEsc/",
          ColpoEvitatoP = "/ColpoEvitatoPlayer/",
          EnemyDestroyed = "/EnemyDestroyed/",
          EnemyHit = "/EnemyHit/",
          EnemyEscaped = "/EnemyEscaped/",
          IngaggioNemici = "/IngaggioNemici/",
          PlayerDestroyed = "/PlayerDestroyed/",
          PlayerHit = "/PlayerHit/",
          PlayerShields = "/PlayerShields/",
          PlayerWeaponHeatIntro = "/WeaponsHot/",
          PlayerWeaponHeatEsc = "/WeaponsReady/",
          PlayerShieldsPercentageIntro = "/PlayerShields/ShieldsPercentageIntro/",
          NumbersPath = "/Numbers/",
          GalaxyPath = "/Galaxies/",
          PlayerCasual = "/CasualPhrases/",
          // Path musica
          MusicMenuPath = "/MainMenu/",
          MusicGamePath = "/GameMusic/",
          MusicGameOver = "/GameOverMusic/";
}
