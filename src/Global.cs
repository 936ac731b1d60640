// The game's shared state and its texts. Each dialog_ array has one entry a language, in the order
// that maincontrolgame.Awake sets Select_Language: 0 Russian, 1 English, 2 French, 3 Spanish,
// 4 German, 5 Polish.
public static class Global
{
	public static int typeGame;
	/// <summary>
	/// Indexes every dialog_ array, so it has to stay from 0 to 5.
	/// </summary>
	public static int Select_Language;
	public static bool music_onoff = true;
	/// <summary>
	/// At 0 the limit counts moves, one for each swap or bomb in match3; at 1 it counts seconds,
	/// dropping by Time.deltaTime each frame.
	/// </summary>
	public static int select_arcadelogicgame;
	public static int select_level;
	public static int open_level = 1;
	/// <summary>
	/// Thirty-three slots, one for each level patch.
	/// </summary>
	public static int[] num_star_level = new int[33];
	public static int[] num_score_level = new int[33];
	/// <summary>
	/// Stock for each item i: using item i in match3 takes one and clears every ball of colour code
	/// i, and TextItem i shows the count.
	/// </summary>
	public static int[] item_game = new int[4];
	/// <summary>
	/// When a level's limit runs out, match3 takes a life and restarts the limit, and ends in
	/// defeat only once this is 0; each life lost there also costs a star, from 3 down to at least
	/// 1.
	/// </summary>
	public static int cat_life = 3;
	/// <summary>
	/// Added to the base limit of 20, so at 2 a level gives 22 moves or seconds.
	/// </summary>
	public static int cat_reaction;
	/// <summary>
	/// A bomb clears a square of reach 1 plus this around itself: 0 gives 3 by 3 cells, 1 gives 5
	/// by 5.
	/// </summary>
	public static int upgrade_bomb;
	/// <summary>
	/// One coin for each ball cleared.
	/// </summary>
	public static int num_monet;
	/// <summary>
	/// 10 for each ball cleared, set by match3.InitStart to the score passed in.
	/// </summary>
	public static int num_score;
	public static int score_all_game;
	/// <summary>
	/// A request: Highscore's next Update reports score_all_game and clears this.
	/// </summary>
	public static bool star_send;

	/// <summary>
	/// Each dialog_ array needs one entry for each language index, six here.
	/// </summary>
	public static string[] dialog_help = {"Собери три шарика в ряд!", "Line up three balls!", "Alignez trois billes !", "¡Alinea tres bolas!", "Reihe drei Kugeln auf!", "Ułóż trzy kulki w rzędzie!"};
	public static string[] dialog_milk = {"Кот хочет шариков:", "The cat wants:", "Le chat veut :", "El gato quiere:", "Die Katze will:", "Kot chce:"};
	public static string[] dialog_cat_kak = {"Как играть", "How to play", "Comment jouer", "Cómo jugar", "So wird gespielt", "Jak grać"};
	public static string[] dialog_cat_saimon = {"Это кот. Убирай шарики, которые он хочет.", "This is the cat. Clear the balls it wants.", "Voici le chat. Éliminez les billes qu'il veut.", "Este es el gato. Elimina las bolas que quiere.", "Das ist die Katze. Räume die Kugeln ab, die sie will.", "To jest kot. Zbijaj kulki, których chce."};
	/// <summary>
	/// The count this speaks of is TextInfo[2], rounded up.
	/// </summary>
	public static string[] dialog_cat_saimon2 = {"Осталось ходов. В аркаде: осталось секунд.", "Moves left. In arcade mode, seconds left.", "Coups restants. En arcade : secondes restantes.", "Movimientos restantes. En arcade: segundos.", "Verbleibende Züge. Im Arcade-Modus: Sekunden.", "Pozostałe ruchy. W trybie arcade: sekundy."};
	public static string[] dialog_cat_saimon3 = {"Жизни кота: когда ходы кончатся, жизнь даст их снова.", "The cat's lives: when the moves run out, a life gives them again.", "Les vies du chat : quand les coups s'épuisent, une vie les redonne.", "Vidas del gato: si se acaban los movimientos, una vida los repone.", "Leben der Katze: sind die Züge aus, gibt ein Leben neue.", "Życia kota: gdy skończą się ruchy, życie daje nowe."};
	/// <summary>
	/// Matches clear_balls, which adds 10 and a coin for each ball removed.
	/// </summary>
	public static string[] dialog_cat_saimon4 = {"Очки: 10 очков и монета за каждый шарик.", "Your score: 10 points and a coin for each ball.", "Votre score : 10 points et une pièce par bille.", "Tu puntuación: 10 puntos y una moneda por bola.", "Deine Punkte: 10 Punkte und eine Münze pro Kugel.", "Twój wynik: 10 punktów i moneta za kulkę."};
	/// <summary>
	/// In match3 a swap works only with a cell one step away, and a swap that makes no line is
	/// undone.
	/// </summary>
	public static string[] dialog_cat_saimon5 = {"Меняй соседние шарики: три в ряд одного цвета исчезают. Бомба взрывает шарики вокруг.", "Swap two neighbouring balls to line up three of a colour. Tap a bomb to blast the balls around it.", "Échangez deux billes voisines pour en aligner trois. Touchez une bombe pour faire sauter les billes autour.", "Intercambia dos bolas vecinas para alinear tres. Toca una bomba para volar las bolas de alrededor.", "Tausche zwei Nachbarkugeln, um drei einer Farbe zu reihen. Tippe eine Bombe, um die Kugeln rundum zu sprengen.", "Zamień dwie sąsiednie kulki, by ułożyć trzy. Dotknij bomby, by wysadzić kulki wokół."};
	public static string[] dialog_cat_saimon6 = {"Эта кнопка открывает меню.", "This button opens the menu.", "Ce bouton ouvre le menu.", "Este botón abre el menú.", "Diese Taste öffnet das Menü.", "Ten przycisk otwiera menu."};
	/// <summary>
	/// Matches match3's item use, which marks every cell of that item's colour code.
	/// </summary>
	public static string[] dialog_cat_saimon7 = {"Предметы: каждый убирает все шарики своего цвета.", "Items: each clears every ball of its colour.", "Objets : chacun élimine toutes les billes de sa couleur.", "Objetos: cada uno elimina todas las bolas de su color.", "Gegenstände: jeder räumt alle Kugeln seiner Farbe ab.", "Przedmioty: każdy zbija wszystkie kulki swojego koloru."};
	/// <summary>
	/// The count shown in TextInfo[1], held at 0 once the goal is passed.
	/// </summary>
	public static string[] dialog_cat_saimon8 = {"Сколько шариков осталось до цели: дойди до 0, чтобы победить.", "Balls left to the goal: bring it to 0 to win.", "Billes restantes : atteignez 0 pour gagner.", "Bolas que faltan: llega a 0 para ganar.", "Kugeln bis zum Ziel: bring sie auf 0, um zu gewinnen.", "Kulki do celu: zejdź do 0, aby wygrać."};
	public static string[] dialog_cat_saimon9 = {"Готов? Нажми, чтобы играть!", "Ready? Tap to play!", "Prêt ? Touchez pour jouer !", "¿Listo? ¡Toca para jugar!", "Bereit? Tippe zum Spielen!", "Gotowy? Dotknij, aby grać!"};
	public static string[] dialog_logic = {"Логика", "Logic", "Logique", "Lógica", "Logik", "Logika"};
	public static string[] dialog_arcade = {"Аркада", "Arcade", "Arcade", "Arcade", "Arcade", "Arcade"};
	public static string[] dialog_play = {"Играть", "Play", "Jouer", "Jugar", "Spielen", "Graj"};
	public static string[] dialog_maps = {"Карта", "Map", "Carte", "Mapa", "Karte", "Mapa"};
	/// <summary>
	/// {0} is a composite-format slot to fill before display.
	/// </summary>
	public static string[] dialog_level = {"Уровень {0}", "Level {0}", "Niveau {0}", "Nivel {0}", "Level {0}", "Poziom {0}"};
	public static string[] dialog_record = {"Рекорд", "Record", "Record", "Récord", "Rekord", "Rekord"};
	public static string[] dialog_new_record = {"Новый рекорд!", "New record!", "Nouveau record !", "¡Nuevo récord!", "Neuer Rekord!", "Nowy rekord!"};
	public static string[] dialog_victory = {"Победа!", "Victory!", "Victoire !", "¡Victoria!", "Sieg!", "Zwycięstwo!"};
	public static string[] dialog_defeat = {"Поражение", "Defeat", "Défaite", "Derrota", "Niederlage", "Porażka"};
	public static string[] dialog_podarok = {"Подарок!", "A gift!", "Un cadeau !", "¡Un regalo!", "Ein Geschenk!", "Prezent!"};
	public static string[] dialog_priz = {"Друзья прислали тебе предметы!", "Your friends sent you items!", "Vos amis vous envoient des objets !", "¡Tus amigos te envían objetos!", "Freunde schicken dir Gegenstände!", "Przyjaciele przysłali ci przedmioty!"};
	public static string[] dialog_cat_shop = {"Кошачья лавка", "Cat shop", "Boutique du chat", "Tienda del gato", "Katzenladen", "Sklep kota"};
	public static string[] dialog_bay = {"Купить", "Buy", "Acheter", "Comprar", "Kaufen", "Kup"};
	public static string[] dialog_item = {"Предметы", "Items", "Objets", "Objetos", "Gegenstände", "Przedmioty"};
	public static string[] dialog_upgrade = {"Улучшение", "Upgrade", "Amélioration", "Mejora", "Verbesserung", "Ulepszenie"};
	/// <summary>
	/// Matches the reach of 1 plus upgrade_bomb.
	/// </summary>
	public static string[] dialog_bomb = {"Бомба: взрыв на клетку шире", "Bomb: blasts one cell wider", "Bombe : explose une case plus loin", "Bomba: explota una casilla más", "Bombe: sprengt ein Feld weiter", "Bomba: wybuch o pole szerszy"};
	/// <summary>
	/// shop1 and shop1s describe the same cat_reaction, counted as moves or seconds by
	/// select_arcadelogicgame.
	/// </summary>
	public static string[] dialog_shop1 = {"Реакция: на ход больше в уровне", "Reaction: one more move a level", "Réaction : un coup de plus par niveau", "Reflejos: un movimiento más por nivel", "Reaktion: ein Zug mehr pro Level", "Refleks: ruch więcej na poziom"};
	public static string[] dialog_shop1s = {"Реакция: на секунду больше в уровне", "Reaction: one more second a level", "Réaction : une seconde de plus par niveau", "Reflejos: un segundo más por nivel", "Reaktion: eine Sekunde mehr pro Level", "Refleks: sekunda więcej na poziom"};
	public static string[] dialog_shop2 = {"Ещё одна жизнь", "One more life", "Une vie de plus", "Una vida más", "Ein Leben mehr", "Jeszcze jedno życie"};
	public static string[] dialog_shop3 = {"Убирает все красные шарики", "Clears every red ball", "Élimine toutes les billes rouges", "Elimina todas las bolas rojas", "Räumt alle roten Kugeln ab", "Zbija wszystkie czerwone kulki"};
	public static string[] dialog_shop4 = {"Убирает все синие шарики", "Clears every blue ball", "Élimine toutes les billes bleues", "Elimina todas las bolas azules", "Räumt alle blauen Kugeln ab", "Zbija wszystkie niebieskie kulki"};
	public static string[] dialog_shop5 = {"Убирает все жёлтые шарики", "Clears every yellow ball", "Élimine toutes les billes jaunes", "Elimina todas las bolas amarillas", "Räumt alle gelben Kugeln ab", "Zbija wszystkie żółte kulki"};
	public static string[] dialog_shop6 = {"Убирает все зелёные шарики", "Clears every green ball", "Élimine toutes les billes vertes", "Elimina todas las bolas verdes", "Räumt alle grünen Kugeln ab", "Zbija wszystkie zielone kulki"};
}
