/// <summary>
/// Static globals shared by scripts for menu and game state; GoWhere, for instance, acts only while
/// MenuState is play.
/// </summary>
public class MainMenuVariables
{
    public static string MenuState;
    public static int NumberOfSkins;
    public static bool AdWatched;
    public static bool GameOver;

    public static string BuyingWorld;
    public static string BuyingChar;
    public static int BuyingAmount;

    public static int menuNum;
    public static float backTimer;
    public static bool clear;
    public static bool banner;
}
