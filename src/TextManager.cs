/*
 * Sets every visible interface label and a set of shared static strings to one of seven languages,
 * and stores the choice so it survives a restart. Awake reads UserInformation.language and calls
 * the matching Set method. Each Set method follows the same order: record and save the language,
 * fill the static strings, write the Text components wired in the Inspector, rewrite and save the
 * quest objective texts in QuestManager, then close the language panel. The same Set methods are
 * also public, so a language button can call one directly. Because Awake ends in a Set method,
 * every scene load closes the panel and saves both the language and the quest texts again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * managing text according to language setting
 */
public class TextManager : MonoBehaviour {

    /// <summary>
    /// Static, so other scripts can read the current translation through the class name without a
    /// reference to this component. Each Set method overwrites these, and each call replaces them
    /// completely.
    /// </summary>
    public static string world = "";
    public static string stage = "";
    public static string sec = "";

    /// <summary>
    /// Both stay empty until the first Set method runs in Awake, so a script that reads them before
    /// then gets an empty string.
    /// </summary>
    public static string opened = "";
    public static string updated = "";

    /// <summary>
    /// Holds one unlock message per world index. It stays null until Awake allocates it, and the
    /// Set methods loop over its length without checking for null.
    /// </summary>
    public static string[] worldOpenCondition;

    /// <summary>
    /// Label words that other scripts read, as with the other static strings above; only their
    /// language changes here.
    /// </summary>
    public static string totalTime = "";
    public static string record = "";

    /// <summary>
    /// Shown by OpenLanguage and hidden by CloseLanguage. Every Set method ends by hiding it, so
    /// choosing a language also closes the picker.
    /// </summary>
    public GameObject languagePanel;

    /// <summary>
    /// A single Text that receives the quit prompt. It must be assigned in the Inspector, or the
    /// Set methods throw at the point where they write it.
    /// </summary>
    public Text
        exit;

    /// <summary>
    /// Each array groups several Text objects that show the same word, such as copies of a button
    /// on different screens. Each one is filled by a loop over its full length, so an empty array
    /// is skipped. A null element throws.
    /// </summary>
    public Text[]
        share,
        Adremove,

        back,
        start,
        retry,
        leaderboard;

    /// <summary>
    /// Single labels that every Set method writes directly. None of them may be left unassigned.
    /// </summary>
    public Text
        charSelect,
        option,
        review,
        continued,
        info,
        lang,
        mute;

    /// <summary>
    /// Only indices 0 and 1 are written, so this array needs at least two elements. Any elements
    /// past index 1 keep whatever text they already had.
    /// </summary>
    public Text[] tuto;

    static Dictionary<string, int> sb;

    /// <summary>
    /// Runs before Start on any component, so the static strings are filled before other scripts
    /// read them in their own Start methods.
    /// </summary>
    private void Awake()
    {
        // Must run before any Set method, because each one loops over worldOpenCondition.Length.
        // Without this allocation that loop would throw a NullReferenceException. Ten slots give
        // world indices 0 through 9.
        worldOpenCondition = new string [10];

        // A null or unrecognized language, for example on a first launch if nothing has been saved
        // yet, switches to default. Default calls SetEnglish, and SetEnglish then saves "English"
        // as the stored choice.
        switch (UserInformation.language)
        {
            // Default and the "English" case do the same thing, so English is the fallback for any
            // value that no other case matches.
            default:
                SetEnglish();
                break;
            case "Korean":
                SetKorean();
                break;
            case "English":
                SetEnglish();
                break;
            case "Japanese":
                SetJapanese();
                break;
            case "Chinese":
                SetChinese();
                break;
            case "Spanish":
                SetSpanish();
                break;
            case "Portuguese":
                SetPortuguese();
                break;
            case "French":
                SetFrench();
                break;
        }
    }

    /// <summary>
    /// Opens the language picker. It also records a menu state in MainMenuVariables.menuNum, which
    /// other menu code reads.
    /// </summary>
    public void OpenLanguage()
    {
        languagePanel.SetActive(true);

        // 100 and 102 are the two states this class writes. It only sets them, and the code that
        // acts on them is elsewhere.
        MainMenuVariables.menuNum = 100;
    }

    /// <summary>
    /// Hides the picker and sets the menu state to 102. Every Set method calls this as its last
    /// step, including the call made from Awake.
    /// </summary>
    public void CloseLanguage()
    {
        languagePanel.SetActive(false);

        MainMenuVariables.menuNum = 102;
    }

    /// <summary>
    /// Applies English. The other six Set methods write the same fields in nearly the same order,
    /// so a new label added here must also be added to each of them, or that label will keep the
    /// previous language's text after a switch.
    /// </summary>
    public void SetEnglish()
    {
        // Written first, so the stored language changes even if a later line throws on a missing
        // Text reference.
        UserInformation.language = "English";

        // Saves the choice under the key "language". Awake switches on UserInformation.language,
        // so this is the value that decides the language on the next scene load.
        PPSerialization.Save("language", UserInformation.language);

        updated = "Update Soon";

        world = "World";
        stage = "Stage";
        sec = "sec";

        // Set before the first Text write. A null Text reference further down therefore still
        // leaves these strings updated, while later labels keep their old text.
        record = "Best Record";
        totalTime = "Total Time";

        opened = "Opened!";

        // Labels in this array and the three below may differ in length. Each loop uses its own
        // array's Length.
        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "Ad Remove";

        // Builds the message from the index. For i = 3 the result is "Clear 3-15", and index 0
        // gives "Clear 0-15". The other languages change only the words around i and the "-15"
        // suffix.
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = "Clear " + i + "-15";

        // Each loop writes one word to every element of its array. The count of buttons that show
        // "Back", for example, is set in the Inspector and not here.
        for (int i = 0; i < back.Length; i++) back[i].text = "Back";
        for (int i = 0; i < start.Length; i++) start[i].text = "Play";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "Ranking";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "Replay";

        // Fixed indices, so tuto must have at least two elements or this throws
        // IndexOutOfRangeException before the quest texts are written.
        tuto[0].text = "Solve!";
        tuto[1].text = "Go!";

        // exit and the single labels below are written without a null check, so all of them must
        // be assigned in the Inspector.
        exit.text = "Exit Game?";

        for (int i = 0; i < share.Length; i++) share[i].text = "Share";

        mute.text = "Mute";
        option.text = "Option";
        lang.text = "Language";
        info.text = "Info";
        continued.text = "Continue";
        review.text = "Leave Us A Review!";

        // The quest block that follows writes indices 0 through 20 in QuestManager.QuestObjective.
        // That array must already exist and have at least 21 slots, or the assignment throws.
        charSelect.text = "Character";
        // Quest
        QuestManager.QuestObjective[0] = "Clear 1-5";
        // Writes straight into QuestManager's static array. Entries from the previous language are
        // overwritten index by index, so an entry that one language skips would keep the older
        // text.
        QuestManager.QuestObjective[1] = "Clear World 1";
        QuestManager.QuestObjective[2] = "Clear World 2";
        QuestManager.QuestObjective[3] = "Clear World 3";
        QuestManager.QuestObjective[4] = "Clear World 4";
        QuestManager.QuestObjective[5] = "Clear World 5";
        QuestManager.QuestObjective[6] = "Open World 2";
        QuestManager.QuestObjective[7] = "Open World 3";
        QuestManager.QuestObjective[8] = "Open World 4";
        QuestManager.QuestObjective[9] = "Open World 5";
        QuestManager.QuestObjective[10] = "Get 100 Stars";
        QuestManager.QuestObjective[11] = "Get 300 Stars";
        QuestManager.QuestObjective[12] = "Get 500 Stars";
        QuestManager.QuestObjective[13] = "Clear 1-50";
        QuestManager.QuestObjective[14] = "Get Rid Of 1000 Villains";
        QuestManager.QuestObjective[15] = "Get Rid Of 10000 Villains";
        QuestManager.QuestObjective[16] = "Go Over 4444 Bridges";
        QuestManager.QuestObjective[17] = "222 Deaths";
        QuestManager.QuestObjective[18] = "Get 3 Stars From 50 Stages";
        QuestManager.QuestObjective[19] = "Go Forward 11111 Times";
        QuestManager.QuestObjective[20] = "Destroy Cactus 256 Times";

        // Saves the whole objective array under "QuestObjective" after all 21 entries are set. A
        // throw earlier in the method skips this save, and the stored quest texts stay in the
        // previous language.
        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);

        // Closes the picker. Because Awake also reaches this line, the panel is hidden and menuNum
        // becomes 102 on every scene load, not only after a button press.
        CloseLanguage();
    }
    /// <summary>
    /// Same steps and order as SetEnglish, except that worldOpenCondition is filled before the
    /// Adremove labels. Neither write depends on the other, so the order between them does not
    /// matter.
    /// </summary>
    public void SetKorean()
    {
        // Must match the "Korean" case string in Awake exactly, so that the saved value selects
        // this method again on the next load.
        UserInformation.language = "Korean";

        PPSerialization.Save("language", UserInformation.language);

        updated = "추후 업데이트";

        world = "월드";
        stage = "스테이지";
        sec = "초";

        record = "최고 기록";
        totalTime = "총 시간";

        opened = "열림!";

        // Puts the number first. For i = 2 the result is "2-15 클리어하기".
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = i + "-15 클리어하기";

        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "광고 제거";

        for (int i = 0; i < back.Length; i++) back[i].text = "뒤로";
        for (int i = 0; i < start.Length; i++) start[i].text = "시작";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "순위";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "재도전";

        // The same two tutorial slots as in English, so the same rule applies: tuto needs at least
        // two elements.
        tuto[0].text = "문제 해결!";
        tuto[1].text = "가자!";

        exit.text = "게임 종료?";

        for (int i = 0; i < share.Length; i++) share[i].text = "공유";

        mute.text = "소리";
        option.text = "설정";
        lang.text = "언어";
        info.text = "정보";
        continued.text = "계속";
        review.text = "리뷰를 남겨주세요!";

        charSelect.text = "캐릭터 선택";
        //Quest
        QuestManager.QuestObjective[0] = "1-5 클리어";
        QuestManager.QuestObjective[1] = "월드1 클리어";
        QuestManager.QuestObjective[2] = "월드2 클리어";
        QuestManager.QuestObjective[3] = "월드3 클리어";
        QuestManager.QuestObjective[4] = "월드4 클리어";
        QuestManager.QuestObjective[5] = "월드5 클리어";
        QuestManager.QuestObjective[6] = "월드2 열기";
        QuestManager.QuestObjective[7] = "월드3 열기";
        QuestManager.QuestObjective[8] = "월드4 열기";
        QuestManager.QuestObjective[9] = "월드5 열기";
        QuestManager.QuestObjective[10] = "별 100개 모으기";
        QuestManager.QuestObjective[11] = "별 300개 모으기";
        QuestManager.QuestObjective[12] = "별 500개 모으기";
        QuestManager.QuestObjective[13] = "1-50 클리어";
        QuestManager.QuestObjective[14] = "가로막는 악당 1000번 해치우기";
        QuestManager.QuestObjective[15] = "가로막는 악당 10000번 해치우기";
        QuestManager.QuestObjective[16] = "다리 4444번 건너기";
        QuestManager.QuestObjective[17] = "222번 게임오버";
        QuestManager.QuestObjective[18] = "50개의 스테이지에서 별 3개 받기";
        QuestManager.QuestObjective[19] = "11111번 움직이기";
        QuestManager.QuestObjective[20] = "선인장 256개 뽑기";

        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);

        CloseLanguage();
    }
    /// <summary>
    /// Same sequence as SetEnglish. The stored key is "Japanese", which must match the case string
    /// in Awake.
    /// </summary>
    public void SetJapanese()
    {
        UserInformation.language = "Japanese";

        PPSerialization.Save("language", UserInformation.language);

        updated = "すぐに更新";

        world = "ワールド";
        stage = "ステージ";
        sec = "秒";

        record = "ベストレコーディング";
        totalTime = "合計時間";

        opened = "開いた！";

        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "広告の削除";

        // Number first with no space. For i = 4 the result is "4-15クリア".
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = i + "-15クリア";

        for (int i = 0; i < back.Length; i++) back[i].text = "バック";
        for (int i = 0; i < start.Length; i++) start[i].text = "開始";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "ランキング";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "再起動";

        tuto[0].text = "解決する！";
        tuto[1].text = "行く！";

        exit.text = "ゲームを終了？";

        for (int i = 0; i < share.Length; i++) share[i].text = "シェア";

        mute.text = "ミュート";
        option.text = "オプション";
        lang.text = "言語";
        info.text = "情報";
        continued.text = "持続する";
        review.text = "レビューを残す！";

        charSelect.text = "キャラクター";
        //Quest
        QuestManager.QuestObjective[0] = "1-5クリア";
        QuestManager.QuestObjective[1] = "ワールド1クリア";
        QuestManager.QuestObjective[2] = "ワールド2クリア";
        QuestManager.QuestObjective[3] = "ワールド3クリア";
        QuestManager.QuestObjective[4] = "ワールド4クリア";
        QuestManager.QuestObjective[5] = "ワールド5クリア";
        QuestManager.QuestObjective[6] = "ワールド2開ける";
        QuestManager.QuestObjective[7] = "ワールド3開ける";
        QuestManager.QuestObjective[8] = "ワールド4開ける";
        QuestManager.QuestObjective[9] = "ワールド5開ける";
        QuestManager.QuestObjective[10] = "星100個集める";
        QuestManager.QuestObjective[11] = "星300個集める";
        QuestManager.QuestObjective[12] = "星500個集める";
        QuestManager.QuestObjective[13] = "1-50クリア";
        QuestManager.QuestObjective[14] = "邪魔する悪党1000回倒す";
        QuestManager.QuestObjective[15] = "邪魔する悪党10000回倒す";
        QuestManager.QuestObjective[16] = "橋4444回渡る";
        QuestManager.QuestObjective[17] = "222回ゲームオーバー";
        QuestManager.QuestObjective[18] = "50個のステージで星を3個取る";
        QuestManager.QuestObjective[19] = "11111回動く";
        QuestManager.QuestObjective[20] = "サボテンを破壊する256回";

        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);

        CloseLanguage();
    }
    /// <summary>
    /// Same sequence as SetEnglish. The stored value "Chinese" is the string that Awake matches
    /// against.
    /// </summary>
    public void SetChinese()
    {
        UserInformation.language = "Chinese";

        PPSerialization.Save("language", UserInformation.language);

        updated = "很快更新";

        world = "世界";
        stage = "阶段";
        sec = "秒";

        record = "最佳纪录";
        totalTime = "总时间";

        opened = "开业！";

        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "广告删除";

        // Number first with no space. For i = 1 the result is "1-15解决".
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = i + "-15解决";

        for (int i = 0; i < back.Length; i++) back[i].text = "背部";
        for (int i = 0; i < start.Length; i++) start[i].text = "开始";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "排行";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "重新开始";

        tuto[0].text = "解决！";
        tuto[1].text = "走！";

        exit.text = "退出游戏？";

        for (int i = 0; i < share.Length; i++) share[i].text = "分享";

        mute.text = "静音";
        option.text = "选项";
        lang.text = "语言";
        info.text = "信息";
        continued.text = "继续";
        review.text = "留下我们的评论！";

        charSelect.text = "字符";
        //Quest
        QuestManager.QuestObjective[0] = "1-5解决";
        QuestManager.QuestObjective[1] = "第1世界解决";
        QuestManager.QuestObjective[2] = "第2世界解决";
        QuestManager.QuestObjective[3] = "第3世界解决";
        QuestManager.QuestObjective[4] = "第4世界解决";
        QuestManager.QuestObjective[5] = "第5世界解决";
        QuestManager.QuestObjective[6] = "开辟第2世界";
        QuestManager.QuestObjective[7] = "开辟第3世界";
        QuestManager.QuestObjective[8] = "开辟第4世界";
        QuestManager.QuestObjective[9] = "开辟第5世界";
        QuestManager.QuestObjective[10] = "集合100个星星";
        QuestManager.QuestObjective[11] = "集合300个星星";
        QuestManager.QuestObjective[12] = "集合500个星星";
        QuestManager.QuestObjective[13] = "1-50解决";
        QuestManager.QuestObjective[14] = "打败挡着前面的恶棍1000号";
        QuestManager.QuestObjective[15] = "打败挡着前面的恶棍10000号";
        QuestManager.QuestObjective[16] = "过4444号桥";
        QuestManager.QuestObjective[17] = "第222号游戏结束";
        QuestManager.QuestObjective[18] = "在50个游戏舞台上获得三颗星";
        QuestManager.QuestObjective[19] = "移动11111号";
        QuestManager.QuestObjective[20] = "打败挡着前面仙人掌256号";

        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);

        CloseLanguage();
    }
    /// <summary>
    /// Same sequence as SetEnglish, stored as "Spanish". After the save, this method also saves the
    /// quest array and then calls CloseLanguage.
    /// </summary>
    public void SetSpanish()
    {
        UserInformation.language = "Spanish";

        PPSerialization.Save("language", UserInformation.language);

        updated = "Actualizar pronto";

        world = "Mundo";
        stage = "escenario";
        sec = "seg";

        record = "Mejor registro";
        totalTime = "Tiempo Total";

        opened = "¡Abrió!";

        // The embedded "\n" splits the label over two lines in the Text component. Portuguese and
        // French do the same thing for this button.
        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "Anuncio\nEliminar";

        // Word first, as in English. For i = 5 the result is "Termina 5-15".
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = "Termina " + i + "-15";

        for (int i = 0; i < back.Length; i++) back[i].text = "Espalda";
        for (int i = 0; i < start.Length; i++) start[i].text = "comienzo";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "Clasificación";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "Reiniciar";

        tuto[0].text = "¡Resolver!";
        tuto[1].text = "¡Ir!";

        exit.text = "¿Salir del juego?";

        for (int i = 0; i < share.Length; i++) share[i].text = "Compartir";

        mute.text = "Mudo";
        option.text = "Opción";
        lang.text = "Idioma";
        info.text = "Info";
        continued.text = "Continuar";
        review.text = "Déjanos una revisión!";

        charSelect.text = "Personaje";
        //Quest
        QuestManager.QuestObjective[0] = "Termina 1-5";
        QuestManager.QuestObjective[1] = "Termina mundo 1";
        QuestManager.QuestObjective[2] = "Termina mundo 2";
        QuestManager.QuestObjective[3] = "Termina mundo 3";
        QuestManager.QuestObjective[4] = "Termina mundo 4";
        QuestManager.QuestObjective[5] = "Termina mundo 5";
        QuestManager.QuestObjective[6] = "Abre mundo 2";
        QuestManager.QuestObjective[7] = "Abre mundo 3";
        QuestManager.QuestObjective[8] = "Abre mundo 4";
        QuestManager.QuestObjective[9] = "Abre mundo 5";
        QuestManager.QuestObjective[10] = "Recolecta 100 estrellas";
        QuestManager.QuestObjective[11] = "Recolecta 300 estrellas";
        QuestManager.QuestObjective[12] = "Recolecta 500 estrellas";
        QuestManager.QuestObjective[13] = "Termina 1-50";
        QuestManager.QuestObjective[14] = "Quita los obstáculos 1000 veces";
        QuestManager.QuestObjective[15] = "Quita los obstáculos 10000 veces";
        QuestManager.QuestObjective[16] = "Pasa los puentes 4444 veces";
        QuestManager.QuestObjective[17] = "Acabó al juego 222 veces";
        QuestManager.QuestObjective[18] = "Obtenga 3 estrellas de 50 etapas";
        QuestManager.QuestObjective[19] = "Move 11111 veces";
        QuestManager.QuestObjective[20] = "Quita los cactus 256 veces";

        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);
        CloseLanguage();
    }
    /// <summary>
    /// Same sequence as SetEnglish, stored as "Portuguese". Like SetSpanish, it writes the quest
    /// array and saves it before closing the panel.
    /// </summary>
    public void SetPortuguese()
    {
        UserInformation.language = "Portuguese";

        PPSerialization.Save("language", UserInformation.language);

        updated = "Update Soon";

        world = "Mundo";
        stage = "etapa";
        sec = "seg";

        record = "Melhor registro";
        totalTime = "Tempo total";

        opened = "Aberto!";

        // Two lines through "\n", matching the layout used for Spanish and French.
        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "Anúncio\nRemover";

        // For i = 2 the result is "Finalizou 2-15".
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = "Finalizou " + i + "-15";

        for (int i = 0; i < back.Length; i++) back[i].text = "Costas";
        for (int i = 0; i < start.Length; i++) start[i].text = "começar";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "Classificação";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "Reiniciar";

        tuto[0].text = "Resolver!";
        tuto[1].text = "Ir!";

        exit.text = "Sair do jogo?";

        for (int i = 0; i < share.Length; i++) share[i].text = "Compartilhar";

        mute.text = "Mudo";
        option.text = "Opção";
        lang.text = "Língua";
        info.text = "Info";
        continued.text = "Continuar";
        review.text = "Deixe-nos uma revisão!";

        charSelect.text = "Personagem";
        //Quest
        QuestManager.QuestObjective[0] = "Finalizou 1-5";
        QuestManager.QuestObjective[1] = "Finalizou o mundo 1";
        QuestManager.QuestObjective[2] = "Finalizou o mundo 2";
        QuestManager.QuestObjective[3] = "Finalizou o mundo 3";
        QuestManager.QuestObjective[4] = "Finalizou o mundo 4";
        QuestManager.QuestObjective[5] = "Finalizou o mundo 5";
        QuestManager.QuestObjective[6] = "Abra o mundo 2";
        QuestManager.QuestObjective[7] = "Abra o mundo 3";
        QuestManager.QuestObjective[8] = "Abra o mundo 4";
        QuestManager.QuestObjective[9] = "Abra o mundo 5";
        QuestManager.QuestObjective[10] = "Recolha 100 estrelas";
        QuestManager.QuestObjective[11] = "Recolha 300 estrelas";
        QuestManager.QuestObjective[12] = "Recolha 500 estrelas";
        QuestManager.QuestObjective[13] = "Finalizou 1-50";
        QuestManager.QuestObjective[14] = "Mata o malvado que bloquea a passagem por 1000 vezes";
        QuestManager.QuestObjective[15] = "Mata o malvado que bloquea a passagem por 10000 vezes";
        QuestManager.QuestObjective[16] = "Vá além de 4444 Pontes";
        QuestManager.QuestObjective[17] = "Acabou o jogo 222 vezes";
        QuestManager.QuestObjective[18] = "Ganhe 3 estrelas em 50 estágios";
        QuestManager.QuestObjective[19] = "Mova 11111 veze";
        QuestManager.QuestObjective[20] = "Mata o cactus que bloquea a passagem por 256 vezes";

        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);
        CloseLanguage();
    }
    /// <summary>
    /// Same sequence as SetEnglish, stored as "French". The static world, stage and sec strings
    /// keep the same values that SetEnglish gives them.
    /// </summary>
    public void SetFrench()
    {
        UserInformation.language = "French";

        PPSerialization.Save("language", UserInformation.language);

        updated = "Mettre à jour bientôt";

        world = "World";
        stage = "Stage";
        sec = "sec";

        record = "Meilleur enregistrement";
        totalTime = "Temps total";

        opened = "Ouvert!";

        // Uses "\n" to show the label on two lines, like the Spanish and Portuguese versions.
        for (int i = 0; i < Adremove.Length; i++) Adremove[i].text = "Supprimer\nl'annonce";

        // Number first. For i = 3 the result is "3-15 clear".
        for (int i = 0; i < worldOpenCondition.Length; i++) worldOpenCondition[i] = i + "-15 clear";

        for (int i = 0; i < back.Length; i++) back[i].text = "Retour";
        for (int i = 0; i < start.Length; i++) start[i].text = "commencer";
        for (int i = 0; i < leaderboard.Length; i++) leaderboard[i].text = "Classement";
        for (int i = 0; i < retry.Length; i++) retry[i].text = "Redémarrer";

        tuto[0].text = "Résoudre!";
        tuto[1].text = "Aller!";

        exit.text = "Quitter le jeu?";

        for (int i = 0; i < share.Length; i++) share[i].text = "Partager";

        mute.text = "Muet";
        option.text = "Option";
        lang.text = "Langue";
        info.text = "Info";
        continued.text = "Continuer";
        review.text = "Laisser un commentaire!";

        charSelect.text = "Caractère";
        //Quest
        QuestManager.QuestObjective[0] = "1-5 clear";
        QuestManager.QuestObjective[1] = "World1 clear";
        QuestManager.QuestObjective[2] = "World2 clear";
        QuestManager.QuestObjective[3] = "World3 clear";
        QuestManager.QuestObjective[4] = "World4 clear";
        QuestManager.QuestObjective[5] = "World5 clear";
        QuestManager.QuestObjective[6] = "Ouvrir World2";
        QuestManager.QuestObjective[7] = "Ouvrir World3";
        QuestManager.QuestObjective[8] = "Ouvrir World4";
        QuestManager.QuestObjective[9] = "Ouvrir World5";
        QuestManager.QuestObjective[10] = "Collecter 100 étoiles";
        QuestManager.QuestObjective[11] = "Collecter 300 étoiles";
        QuestManager.QuestObjective[12] = "Collecter 500 étoiles";
        QuestManager.QuestObjective[13] = "1-50 clear";
        QuestManager.QuestObjective[14] = "Se débarrasser 1000 fois des bandits qui interceptent";
        QuestManager.QuestObjective[15] = "Se débarrasser 10000 fois des bandits qui interceptent";
        QuestManager.QuestObjective[16] = "Traverser 4444 fois le pont";
        QuestManager.QuestObjective[17] = "Gameover 222 fois";
        QuestManager.QuestObjective[18] = "Obtenir 3 étoiles sur 50 stages";
        QuestManager.QuestObjective[19] = "Bouger 11111 fois";
        QuestManager.QuestObjective[20] = "Se débarrasser 256 fois des cactus qui interceptent";

        PPSerialization.Save("QuestObjective", QuestManager.QuestObjective);

        CloseLanguage();
    }
}
