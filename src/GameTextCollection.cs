/*
 * Stores the game's display strings, one GameText entry per Phrase, and returns the text for the
 * current language. The constructor sets CurrentLanguage to English and Enabled to false before it
 * appends anything. It then builds each entry from a phrase, an English string and six more
 * strings, each picked by a test on Enabled. Text turns the requested Phrase into an integer and
 * uses it directly as a list position. Because of that, the order of the Add calls is the lookup
 * table, while CurrentLanguage is read fresh on every Text call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

/// <summary>
/// Inheriting List&lt;GameText&gt; makes Add, Insert, Remove and Sort public to every caller. Any
/// of them changes positions, and Text looks entries up by position only. After the constructor the
/// list holds 118 entries, at indexes 0 through 117. Inserting one entry near the front would shift
/// every later entry by one. Text would then return the text of the phrase one step before the one
/// asked for.
/// </summary>
public class GameTextCollection : List<GameText>
{
    #region Public Properties
    /// <summary>
    /// Text reads this on every call rather than copying it at construction. Assigning a new value
    /// therefore switches all later lookups at once, and no entry is rebuilt. It starts as English
    /// because the constructor assigns it before any entry is added.
    /// </summary>
    public Language CurrentLanguage { get; set; }
    /// <summary>
    /// The setter is private, and the only assignment in this class is the false set in the
    /// constructor. The ternaries read its value only while the constructor builds each entry. The
    /// strings stored then stay fixed, so a later value would not change any entry already in the
    /// list.
    /// </summary>
    public bool Enabled { get; private set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Builds the whole table in one pass: two property assignments, then one Add per phrase. Each
    /// Add appends at the end of the list, so an entry's index is the number of Add calls made
    /// before it. Entry k, counting from zero, is the one Text returns for the phrase whose integer
    /// value is k.
    /// </summary>
    public GameTextCollection()
    {
        // English is the starting language for every Text call until a caller assigns another
        // value to CurrentLanguage.
        CurrentLanguage = Language.English;
        // This assignment must run before the first Add because every ternary below reads Enabled
        // as its argument is evaluated. With false, each expression of the form Enabled ? text :
        // String.Empty yields String.Empty. So every entry gets its English string in the first
        // text slot and empty strings in the six that follow.
        Enabled = false;
        // Index 0, so Text returns this entry for the phrase whose integer value is 0. Each entry
        // here passes the phrase and then seven strings, in the same order as the seven
        // language-name entries further down. That order is English, French, German, Italian,
        // Japanese, Spanish and Pirate. Keep that column order in any new entry so its texts line
        // up with the others.
        Add(
            new GameText(
                Phrase.RecommendGameText,
                "I'm playing Hypercube Arcade, a collection of fun multiplayer mini-games on the Xbox Live Indie Games Marketplace. Try some of the games with me!",
                (Enabled ? "Je joue Hypercube Arcade, une collection de mini-jeux multi-joueurs, désormais disponibles sur Xbox Live Arcade Indie jeux. Essayez-le gratuitement avec moi, ou acheter tous les mini-jeux pour seulement un dollar!" : String.Empty),
                (Enabled ? "Ich bin Hypercube Arkade, eine Sammlung von multiplayer Mini-Spiele, jetzt verfügbar auf Xbox Live Arcade Indie Spiele spielen. Versuchen Sie es mit mir kostenlos, oder kaufen Sie alle Mini-Spiele für nur ein Dollar!" : String.Empty),
                (Enabled ? "Sto giocando Hypercube Arcade, una raccolta di mini-giochi multiplayer, ora disponibile su Xbox Live Arcade Indie Games. Provare gratuitamente con me, o acquistare tutti i mini giochi per solo un dollaro!" : String.Empty),
                (Enabled ? "超立方体アーケード、マルチプレイヤー ゲーム、Xbox Live アーケード インディーズ ゲームで利用可能のコレクションを再生しています。 私と無料で試してまたはすべてのミニ-ゲームのみ 1 ドルを買う ！" : String.Empty),
                (Enabled ? "Estoy tocando Hypercube Arcade, una colección de mini-juegos multijugador, ahora disponibles en Xbox Live Arcade Indie Games. ¡Pruébelo gratis conmigo, o comprar todos los mini-juegos por sólo un dólar!" : String.Empty),
				(Enabled ? "Avast ye matey! I be playin' Hypercube Arcade, a hodgepodge of multipirate mini-games, now for barter on Xbox Live Arrrrrcade Indie Games. Try it with me for free, or buy all 'em mini-games for only one gold doubloon!" : String.Empty)
            )
        ); // RecommendGameText
        // Index 1. The English heading ends in a colon with no trailing space, so any name shown
        // after it needs its own spacing or a separate line.
        Add(
            new GameText(
                Phrase.ProgrammingAndArtBy,
                "Programming and art by:",
                (Enabled ? "Programmation et de l'art par:" : String.Empty),
                (Enabled ? "Programmierung und Kunst durch:" : String.Empty),
                (Enabled ? "Programmazione e d'arte da:" : String.Empty),
                (Enabled ? "プログラミングとの芸術:" : String.Empty),
                (Enabled ? "Programación y arte por:" : String.Empty),
				(Enabled ? "Captain:" : String.Empty)
            )
        ); // ProgrammingAndArtBy
        // Index 2, and another colon-terminated heading. Only its English string is non-empty
        // after construction, because Enabled is false when the six ternaries are evaluated.
        Add(
            new GameText(
                Phrase.SpecialThanks,
                "Special Thanks:",
                (Enabled ? "Remerciements spéciaux:" : String.Empty),
                (Enabled ? "Besonderer Dank:" : String.Empty),
                (Enabled ? "Ringraziamenti speciali:" : String.Empty),
                (Enabled ? "特別感謝:" : String.Empty),
                (Enabled ? "Gracias especiales:" : String.Empty),
				(Enabled ? "Undying Graditude:" : String.Empty)
            )
        ); // SpecialThanks
        // Index 3. This is the last of the three colon-terminated credit headings that follow the
        // recommendation message.
        Add(
            new GameText(
                Phrase.MusicBy,
                "Music by:",
                (Enabled ? "Musique par:" : String.Empty),
                (Enabled ? "Musik von:" : String.Empty),
                (Enabled ? "Musiche di:" : String.Empty),
                (Enabled ? "音楽で:" : String.Empty),
                (Enabled ? "Música por:" : String.Empty),
                (Enabled ? "First Mates:" : String.Empty)
            )
        ); // MusicBy
        // Index 4. Here the English text has no colon, while the Japanese column text ends in one.
        // Only the English slot is filled after construction anyway.
        Add(
            new GameText(
                Phrase.HostParty,
                "Host Party",
                (Enabled ? "Partie hôte" : String.Empty),
                (Enabled ? "Host-Partei" : String.Empty),
                (Enabled ? "Host Party" : String.Empty),
                (Enabled ? "ホスト党:" : String.Empty),
                (Enabled ? "Parte de host" : String.Empty),
                (Enabled ? "Set Sail" : String.Empty)
            )
        ); // Host Party
        // Index 5, directly after the host entry. Text(Phrase.JoinParty) only returns this entry
        // if that phrase's integer value is 5.
        Add(
            new GameText(
                Phrase.JoinParty,
                "Join Party",
                (Enabled ? "Rejoindre" : String.Empty),
                (Enabled ? "Treten Party bei" : String.Empty),
                (Enabled ? "Unire il partito" : String.Empty),
                (Enabled ? "パーティーに参加します。" : String.Empty),
                (Enabled ? "Unirse a la parte" : String.Empty),
                (Enabled ? "Board Ship" : String.Empty)
            )
        ); // JoinParty
        // Index 6. The English and French column strings are identical, and the entry still
        // carries both so every entry has the same seven-slot shape.
        Add(
            new GameText(
                Phrase.Options,
                "Options",
                (Enabled ? "Options" : String.Empty),
                (Enabled ? "Optionen" : String.Empty),
                (Enabled ? "Opzioni" : String.Empty),
                (Enabled ? "オプション" : String.Empty),
                (Enabled ? "Opciones" : String.Empty),
                (Enabled ? "Pick Your Poison" : String.Empty)
            )
        ); // Options
        // Index 7. This is a short label, distinct from the full recommendation sentence stored at
        // index 0.
        Add(
            new GameText(
                Phrase.Recommend,
                "Recommend",
                (Enabled ? "Recommander" : String.Empty),
                (Enabled ? "Empfehlen" : String.Empty),
                (Enabled ? "Consigliato" : String.Empty),
                (Enabled ? "おすすめ" : String.Empty),
                (Enabled ? "Recomendar" : String.Empty),
                (Enabled ? "Boast" : String.Empty)
            )
        ); // Recommend
        // Index 8. Text returns it for the phrase whose integer value is 8.
        Add(
            new GameText(
                Phrase.UnlockFullGame,
                "Unlock Full Game",
                (Enabled ? "Déverrouiller le jeu complet" : String.Empty),
                (Enabled ? "Entsperren Sie alle Game" : String.Empty),
                (Enabled ? "Sblocca il gioco completo" : String.Empty),
                (Enabled ? ") ゲームのロックを解除します。" : String.Empty),
                (Enabled ? "Desbloquear el juego completo" : String.Empty),				
				(Enabled ? "Unlock The Treasure" : String.Empty)
            )
        ); // UnlockFullGame
        // Index 9, the last of the title-menu style labels before the volume labels.
        Add(
            new GameText(
                Phrase.Exit,
                "Exit",
                (Enabled ? "Sortie" : String.Empty),
                (Enabled ? "Ausfahrt" : String.Empty),
                (Enabled ? "Uscita" : String.Empty),
                (Enabled ? "出口" : String.Empty),
                (Enabled ? "Salida" : String.Empty),
                (Enabled ? "Abandon" : String.Empty)
            )
        ); // Exit
        // Index 10. Paired with the next entry, which has the same shape for sound.
        Add(
            new GameText(
                Phrase.MusicVolume,
                "Music Volume",
                (Enabled ? "Volume de la musique" : String.Empty),
                (Enabled ? "Musik-Volume" : String.Empty),
                (Enabled ? "Volume della musica" : String.Empty),
                (Enabled ? "音楽のボリューム" : String.Empty),
                (Enabled ? "Volumen de la música" : String.Empty),
                (Enabled ? "Tune Loudness" : String.Empty)
            )
        ); // MusicVolume
        // Index 11. Sits directly after the music volume entry.
        Add(
            new GameText(
                Phrase.SoundVolume,
                "Sound Volume",
                (Enabled ? "Volume sonore" : String.Empty),
                (Enabled ? "Lautstärke" : String.Empty),
                (Enabled ? "Volume audio" : String.Empty),
                (Enabled ? "サウンド ボリューム" : String.Empty),
                (Enabled ? "Volumen de sonido" : String.Empty),
				(Enabled ? "Noise Loudness" : String.Empty)
            )
        ); // SoundVolume
        // Index 12. Text returns it for the phrase whose integer value is 12.
        Add(
            new GameText(
                Phrase.Credits,
                "Credits",
                (Enabled ? "Crédits" : String.Empty),
                (Enabled ? "Credits" : String.Empty),
                (Enabled ? "Crediti" : String.Empty),
                (Enabled ? "クレジット" : String.Empty),
                (Enabled ? "Créditos" : String.Empty),
                (Enabled ? "Crew" : String.Empty)
            )
        ); // Credits
        // Index 13. Its English text is a single word, and it is separate from the BackToLobby
        // entry added later at index 36.
        Add(
            new GameText(
                Phrase.Back,
                "Back",
                (Enabled ? "Précédent" : String.Empty),
                (Enabled ? "Zurück" : String.Empty),
                (Enabled ? "Indietro" : String.Empty),
                (Enabled ? "戻る" : String.Empty),
                (Enabled ? "Atrás" : String.Empty),
				(Enabled ? "Retreat" : String.Empty)
            )
        ); // Back
        // Index 14, the first of seven language-name entries, running from index 14 to 20. Their
        // order matches the column order of the text arguments in every entry. The last column's
        // strings read as English for the English, French and other names in this group.
        Add(
            new GameText(
                Phrase.English,
                "English",
                (Enabled ? "Anglais" : String.Empty),
                (Enabled ? "Englisch" : String.Empty),
                (Enabled ? "Inglese" : String.Empty),
                (Enabled ? "英語" : String.Empty),
                (Enabled ? "Inglés" : String.Empty),
                (Enabled ? "English" : String.Empty)
            )
        ); // English
        // Index 15. The second column of this entry holds the language's own name for itself,
        // which matches that column's position in the order.
        Add(
            new GameText(
                Phrase.French,
                "French",
                (Enabled ? "Français" : String.Empty),
                (Enabled ? "Französisch" : String.Empty),
                (Enabled ? "Francese" : String.Empty),
                (Enabled ? "フランス語" : String.Empty),
                (Enabled ? "Francés" : String.Empty),
				(Enabled ? "French" : String.Empty)
            )
        ); // French
        // Index 16. The third column, like the column position of this language in every other
        // entry, holds the language's own name.
        Add(
            new GameText(
                Phrase.German,
                "German",
                (Enabled ? "Allemand" : String.Empty),
                (Enabled ? "Deutsch" : String.Empty),
                (Enabled ? "Tedesco" : String.Empty),
                (Enabled ? "ドイツ語" : String.Empty),
                (Enabled ? "Alemán" : String.Empty),
				(Enabled ? "German" : String.Empty)
            )
        ); // German
        // Index 17. The second and sixth columns hold the same word, and each column keeps its own
        // copy so the slots stay aligned.
        Add(
            new GameText(
                Phrase.Italian,
                "Italian",
                (Enabled ? "Italien" : String.Empty),
                (Enabled ? "Italienisch" : String.Empty),
                (Enabled ? "Italiano" : String.Empty),
                (Enabled ? "イタリア語" : String.Empty),
                (Enabled ? "Italiano" : String.Empty),
				(Enabled ? "Italian" : String.Empty)
            )
        ); // Italian
        // Index 18. This is the fifth language name, matching the fifth text column of every
        // entry.
        Add(
            new GameText(
                Phrase.Japanese,
                "Japanese",
                (Enabled ? "Japonais" : String.Empty),
                (Enabled ? "Japanisch" : String.Empty),
                (Enabled ? "Giapponese" : String.Empty),
                (Enabled ? "日本語" : String.Empty),
                (Enabled ? "Japonés" : String.Empty),
				(Enabled ? "Japanese" : String.Empty)
            )
        ); // Japanese
        // Index 19. This is the sixth language name, matching the sixth text column.
        Add(
            new GameText(
                Phrase.Spanish,
                "Spanish",
                (Enabled ? "Espagnol" : String.Empty),
                (Enabled ? "Spanisch" : String.Empty),
                (Enabled ? "Spagnolo" : String.Empty),
                (Enabled ? "スペイン語" : String.Empty),
                (Enabled ? "Español" : String.Empty),
				(Enabled ? "Spanish" : String.Empty)
            )
        ); // Spanish
        // Index 20. This is the seventh and last language name; its column is the one whose
        // strings throughout the file use nautical wording.
        Add(
            new GameText(
                Phrase.Pirate,
                "Pirate",
                (Enabled ? "Pirate" : String.Empty),
                (Enabled ? "Piraten" : String.Empty),
                (Enabled ? "Pirata" : String.Empty),
                (Enabled ? "海賊" : String.Empty),
                (Enabled ? "Pirata" : String.Empty),
				(Enabled ? "Pirate" : String.Empty)
            )
        ); // Pirate
        // Index 21, the label placed just after the seven language names.
        Add(
            new GameText(
                Phrase.Language,
                "Language",
                (Enabled ? "Langue" : String.Empty),
                (Enabled ? "Sprache" : String.Empty),
                (Enabled ? "Lingua" : String.Empty),
                (Enabled ? "言語" : String.Empty),
                (Enabled ? "Idioma" : String.Empty),
				(Enabled ? "Native Tongue" : String.Empty)
            )
        ); // Language
        // Index 22, the first of eleven numeral entries from index 22 to 32. Numeral n sits at
        // index 22 + n. For example, 22 + 3 = 25, so Text(Phrase.Number3) returns "3" only if that
        // phrase converts to 25. Every column of these entries holds the same digits, yet only the
        // English slot is non-empty after construction.
        Add(
            new GameText(
                Phrase.Number0,
                "0",
                (Enabled ? "0" : String.Empty),
                (Enabled ? "0" : String.Empty),
                (Enabled ? "0" : String.Empty),
                (Enabled ? "0" : String.Empty),
                (Enabled ? "0" : String.Empty),
                (Enabled ? "0" : String.Empty)
            )
        ); // Number0
        // Index 23, which is 22 + 1.
        Add(
            new GameText(
                Phrase.Number1,
                "1",
                (Enabled ? "1" : String.Empty),
                (Enabled ? "1" : String.Empty),
                (Enabled ? "1" : String.Empty),
                (Enabled ? "1" : String.Empty),
                (Enabled ? "1" : String.Empty),
                (Enabled ? "1" : String.Empty)
            )
        ); // Number1
        // Index 24, which is 22 + 2.
        Add(
            new GameText(
                Phrase.Number2,
                "2",
                (Enabled ? "2" : String.Empty),
                (Enabled ? "2" : String.Empty),
                (Enabled ? "2" : String.Empty),
                (Enabled ? "2" : String.Empty),
                (Enabled ? "2" : String.Empty),
                (Enabled ? "2" : String.Empty)
            )
        ); // Number2
        // Index 25, which is 22 + 3.
        Add(
            new GameText(
                Phrase.Number3,
                "3",
                (Enabled ? "3" : String.Empty),
                (Enabled ? "3" : String.Empty),
                (Enabled ? "3" : String.Empty),
                (Enabled ? "3" : String.Empty),
                (Enabled ? "3" : String.Empty),
                (Enabled ? "3" : String.Empty)
            )
        ); // Number3
        // Index 26, which is 22 + 4.
        Add(
            new GameText(
                Phrase.Number4,
                "4",
                (Enabled ? "4" : String.Empty),
                (Enabled ? "4" : String.Empty),
                (Enabled ? "4" : String.Empty),
                (Enabled ? "4" : String.Empty),
                (Enabled ? "4" : String.Empty),
                (Enabled ? "4" : String.Empty)
            )
        ); // Number4
        // Index 27, which is 22 + 5.
        Add(
            new GameText(
                Phrase.Number5,
                "5",
                (Enabled ? "5" : String.Empty),
                (Enabled ? "5" : String.Empty),
                (Enabled ? "5" : String.Empty),
                (Enabled ? "5" : String.Empty),
                (Enabled ? "5" : String.Empty),
                (Enabled ? "5" : String.Empty)
            )
        ); // Number5
        // Index 28, which is 22 + 6.
        Add(
            new GameText(
                Phrase.Number6,
                "6",
                (Enabled ? "6" : String.Empty),
                (Enabled ? "6" : String.Empty),
                (Enabled ? "6" : String.Empty),
                (Enabled ? "6" : String.Empty),
                (Enabled ? "6" : String.Empty),
                (Enabled ? "6" : String.Empty)
            )
        ); // Number6
        // Index 29, which is 22 + 7.
        Add(
            new GameText(
                Phrase.Number7,
                "7",
                (Enabled ? "7" : String.Empty),
                (Enabled ? "7" : String.Empty),
                (Enabled ? "7" : String.Empty),
                (Enabled ? "7" : String.Empty),
                (Enabled ? "7" : String.Empty),
                (Enabled ? "7" : String.Empty)
            )
        ); // Number7
        // Index 30, which is 22 + 8.
        Add(
            new GameText(
                Phrase.Number8,
                "8",
                (Enabled ? "8" : String.Empty),
                (Enabled ? "8" : String.Empty),
                (Enabled ? "8" : String.Empty),
                (Enabled ? "8" : String.Empty),
                (Enabled ? "8" : String.Empty),
                (Enabled ? "8" : String.Empty)
            )
        ); // Number8
        // Index 31, which is 22 + 9.
        Add(
            new GameText(
                Phrase.Number9,
                "9",
                (Enabled ? "9" : String.Empty),
                (Enabled ? "9" : String.Empty),
                (Enabled ? "9" : String.Empty),
                (Enabled ? "9" : String.Empty),
                (Enabled ? "9" : String.Empty),
                (Enabled ? "9" : String.Empty)
            )
        ); // Number9
        // Index 32, which is 22 + 10. This is the last numeral and the only two-character one.
        Add(
            new GameText(
                Phrase.Number10,
                "10",
                (Enabled ? "10" : String.Empty),
                (Enabled ? "10" : String.Empty),
                (Enabled ? "10" : String.Empty),
                (Enabled ? "10" : String.Empty),
                (Enabled ? "10" : String.Empty),
                (Enabled ? "10" : String.Empty)
            )
        ); // Number10
        // Index 33, the first of the pause and end-of-game menu labels that follow the numerals.
        Add(
            new GameText(
                Phrase.Resume,
                "Resume",
                (Enabled ? "Continuer" : String.Empty),
                (Enabled ? "Weiterhin" : String.Empty),
                (Enabled ? "Continuare" : String.Empty),
                (Enabled ? "続行します。" : String.Empty),
                (Enabled ? "Continuar" : String.Empty),
				(Enabled ? "Back to it" : String.Empty)
            )
        ); // Resume
        // Index 34. Text returns it for the phrase whose integer value is 34.
        Add(
            new GameText(
                Phrase.ReturnToTitleScreen,
                "Return To Title Screen",
                (Enabled ? "Retour écran titre deux" : String.Empty),
                (Enabled ? "Zwei Titel-Bildschirm zurückzukehren" : String.Empty),
                (Enabled ? "Ritorno titolo Two Screen" : String.Empty),
                (Enabled ? "2 タイトル画面を返す" : String.Empty),
                (Enabled ? "Retorno de dos título pantalla" : String.Empty),
				(Enabled ? "Retreat to the shipyard" : String.Empty)
            )
        ); // ReturnToTitleScreen
        // Index 35. The English and Italian column strings are identical.
        Add(
            new GameText(
                Phrase.PlayAgain,
                "Play Again",
                (Enabled ? "Lire plus" : String.Empty),
                (Enabled ? "Erneut spielen" : String.Empty),
                (Enabled ? "Play Again" : String.Empty),
                (Enabled ? "もう一度再生します。" : String.Empty),
                (Enabled ? "Jugar de nuevo" : String.Empty),				
				(Enabled ? "Do Again" : String.Empty)
            )
        ); // PlayAgain
        // Index 36, separate from the one-word Back entry at index 13.
        Add(
            new GameText(
                Phrase.BackToLobby,
                "Back To Lobby",
                (Enabled ? "Pour la partie" : String.Empty),
                (Enabled ? "Zurück zur Halle" : String.Empty),
                (Enabled ? "Torna a lobby" : String.Empty),
                (Enabled ? "ロビーに戻る" : String.Empty),
                (Enabled ? "Volver al lobby" : String.Empty),
				(Enabled ? "Dock Ship" : String.Empty)
            )
        ); // BackToLobby
        // Index 37. Text returns it for the phrase whose integer value is 37.
        Add(
            new GameText(
                Phrase.Paused,
                "Paused",
                (Enabled ? "Suspendu" : String.Empty),
                (Enabled ? "Angehalten" : String.Empty),
                (Enabled ? "In pausa" : String.Empty),
                (Enabled ? "一時停止" : String.Empty),
                (Enabled ? "En pausa" : String.Empty),
				(Enabled ? "Anchored" : String.Empty)
            )
        ); // Paused
        // Index 38. Several columns repeat the English word, and each still keeps its own slot.
        Add(
            new GameText(
                Phrase.Host,
                "Host",
                (Enabled ? "Hôte" : String.Empty),
                (Enabled ? "Host" : String.Empty),
                (Enabled ? "Host" : String.Empty),
                (Enabled ? "ホスト" : String.Empty),
                (Enabled ? "Host" : String.Empty),
				(Enabled ? "Captain" : String.Empty)
            )
        ); // Host
        // Index 39, the label paired with the host label just before it.
        Add(
            new GameText(
                Phrase.Ready,
                "Ready",
                (Enabled ? "Prêt" : String.Empty),
                (Enabled ? "Bereit" : String.Empty),
                (Enabled ? "Pronto" : String.Empty),
                (Enabled ? "準備" : String.Empty),
                (Enabled ? "Listo" : String.Empty),
				(Enabled ? "Yarrrrrg" : String.Empty)
            )
        ); // Ready
        // Index 40, the first of four lobby action labels from index 40 to 43.
        Add(
            new GameText(
                Phrase.ChangeColor,
                "Change Color",
                (Enabled ? "Couleur" : String.Empty),
                (Enabled ? "Farbe ändern" : String.Empty),
                (Enabled ? "Cambio colore" : String.Empty),
                (Enabled ? "カラー変更" : String.Empty),
                (Enabled ? "Cambiar color" : String.Empty),
                (Enabled ? "Switch Skins" : String.Empty)
            )
        ); // ChangeColor
        // Index 41. Its remove counterpart follows at index 42.
        Add(
            new GameText(
                Phrase.AddAndroid,
                "Add Android",
                (Enabled ? "Ajouter le robot" : String.Empty),
                (Enabled ? "Ort Roboter" : String.Empty),
                (Enabled ? "Robot Visto" : String.Empty),
                (Enabled ? "見られるロボット" : String.Empty),
                (Enabled ? "Añadir robot" : String.Empty),
				(Enabled ? "Add Seadog" : String.Empty)
            )
        ); // AddAndroid
        // Index 42. Text returns it for the phrase whose integer value is 42.
        Add(
            new GameText(
                Phrase.RemoveAndroid,
                "Remove Android",
                (Enabled ? "Supprimer le robot" : String.Empty),
                (Enabled ? "Eliminieren Robot" : String.Empty),
                (Enabled ? "Rimuovere il robot" : String.Empty),
                (Enabled ? "ロボットを削除します。" : String.Empty),
                (Enabled ? "Quitar el robot" : String.Empty),
				(Enabled ? "Dump Seadog" : String.Empty)
            )
        ); // RemoveAndroid
        // Index 43, the last of the lobby action labels.
        Add(
            new GameText(
                Phrase.RemovePlayer,
                "Remove Player",
                (Enabled ? "Retirez le lecteur" : String.Empty),
                (Enabled ? "Eliminieren Spieler" : String.Empty),
                (Enabled ? "Rimuovere Player" : String.Empty),
                (Enabled ? "人を削除します。" : String.Empty),
                (Enabled ? "Quitar Player" : String.Empty),
				(Enabled ? "Dump Pirate" : String.Empty)
            )
        ); // RemovePlayer
        // Index 44, the first half of a two-part English message whose second half is at index 45.
        // The English string ends with a space, so text appended after it needs no separator of
        // its own. The other columns hold a full sentence here, and their matching slots at index
        // 45 are empty. As built, though, those columns are empty too.
        Add(
            new GameText(
                Phrase.SorryTrial1,
                "Sorry. ",
                (Enabled ? "Désolé. Ce jeu n'est pas disponible dans la version d'évaluation." : String.Empty),
                (Enabled ? "Tut mir Leid. Dieses Spiel ist nicht in der Demo-Version erhältlich." : String.Empty),
                (Enabled ? "Siamo spiacenti. Questo gioco non è disponibile nella versione di prova." : String.Empty),
                (Enabled ? "ごめんね。 このゲームは、試用版では利用できません。" : String.Empty),
                (Enabled ? "Lo sentimos. Este juego no está disponible en la versión de prueba." : String.Empty),
				(Enabled ? "Arrrr. Buy it to play it you scallywag!" : String.Empty)
            )
        ); // SorryTrial1
        // Index 45. The English string starts with a space, so it can follow other text directly.
        // Each ternary here picks String.Empty whichever way Enabled goes, so these six slots are
        // empty regardless of its value.
        Add(
            new GameText(
                Phrase.SorryTrial2,
                " is not available in the trial version.",
                (Enabled ? String.Empty : String.Empty),
                (Enabled ? String.Empty : String.Empty),
                (Enabled ? String.Empty : String.Empty),
                (Enabled ? String.Empty : String.Empty),
                (Enabled ? String.Empty : String.Empty),
                (Enabled ? String.Empty : String.Empty)
            )
        ); // SorryTrial2
        // Index 46. Only the English string mentions a price, and the other columns omit it.
        Add(
            new GameText(
                Phrase.BuyGameForXboxLive,
                "Purchase the full version to play on Xbox LIVE. It's only 80 MSP ($1)!",
                (Enabled ? "Acheter la version complète de jouer avec vos amis sur Xbox LIVE." : String.Empty),
                (Enabled ? "Kaufen Sie die volle Version mit Freunden auf Xbox LIVE zu spielen." : String.Empty),
                (Enabled ? "Acquistare la versione completa di giocare con gli amici su Xbox LIVE." : String.Empty),
                (Enabled ? "お友達と Xbox LIVE で再生するには、完全なバージョンを購入します。" : String.Empty),
                (Enabled ? "Comprar la versión completa para jugar con sus amigos en Xbox LIVE." : String.Empty),
				(Enabled ? "To sail with your maties on Xbox LIVE, buy the full game!" : String.Empty)
            )
        ); // BuyGameForXboxLive
        // Index 47, the first half of a phrase finished by index 48. The English string has no
        // trailing space, and the next one has no leading space. Joining them directly would give
        // "Requires two ormore players", so they need a separator or separate lines.
        Add(
            new GameText(
                Phrase.RequiresTwoOr,
                "Requires two or",
                (Enabled ? "Nécessite deux ou" : String.Empty),
                (Enabled ? "Erfordert zwei oder" : String.Empty),
                (Enabled ? "Richiede due o" : String.Empty),
                (Enabled ? "2 つ以上のプレイヤ" : String.Empty),
                (Enabled ? "Requiere dos o más" : String.Empty),
				(Enabled ? "Need on more" : String.Empty)
            )
        ); // RequiresTwoOr
        // Index 48, the second half of the phrase begun at index 47.
        Add(
            new GameText(
                Phrase.MorePlayers,
                "more players",
                (Enabled ? "plusieurs joueurs" : String.Empty),
                (Enabled ? "mehr Spieler" : String.Empty),
                (Enabled ? "più giocatori" : String.Empty),
                (Enabled ? "ーが必要です。" : String.Empty),
                (Enabled ? "jugadores" : String.Empty),
				(Enabled ? "buccaneer" : String.Empty)
            )
        ); // MorePlayers
        // Index 49. Text returns it for the phrase whose integer value is 49.
        Add(
            new GameText(
                Phrase.GameOver,
                "Game Over",
                (Enabled ? "Fin du jeu" : String.Empty),
                (Enabled ? "Spielende" : String.Empty),
                (Enabled ? "Fine partita" : String.Empty),
                (Enabled ? "ゲームは終わりました" : String.Empty),
                (Enabled ? "Fin" : String.Empty),
				(Enabled ? "Ship Sank" : String.Empty)
            )
        ); // GameOver
        // Index 50, the first of four placing labels from index 50 to 53. Place p sits at index 49
        // + p, so third place is 49 + 3 = 52.
        Add(
            new GameText(
                Phrase.FirstPlace,
                "1st Place",
                (Enabled ? "Première place" : String.Empty),
                (Enabled ? "Erste Place" : String.Empty),
                (Enabled ? "Primo posto" : String.Empty),
                (Enabled ? "第 1 位" : String.Empty),
                (Enabled ? "Primer lugar" : String.Empty),
				(Enabled ? "1st Place" : String.Empty)
            )
        ); // FirstPlace
        // Index 51, which is 49 + 2.
        Add(
            new GameText(
                Phrase.SecondPlace,
                "2nd Place",
                (Enabled ? "Second Place" : String.Empty),
                (Enabled ? "Zweite Place" : String.Empty),
                (Enabled ? "Secondo posto" : String.Empty),
                (Enabled ? "第 2 位" : String.Empty),
                (Enabled ? "Segundo lugar" : String.Empty),
				(Enabled ? "2nd Place" : String.Empty)
            )
        ); // SecondPlace
        // Index 52, which is 49 + 3.
        Add(
            new GameText(
                Phrase.ThirdPlace,
                "3rd Place",
                (Enabled ? "Third Place" : String.Empty),
                (Enabled ? "Dritter Platz" : String.Empty),
                (Enabled ? "Terzo posto" : String.Empty),
                (Enabled ? "第 3 位" : String.Empty),
                (Enabled ? "Tercer lugar" : String.Empty),
				(Enabled ? "3rd Place" : String.Empty)
            )
        ); // ThirdPlace
        // Index 53, which is 49 + 4. This is the last placing label.
        Add(
            new GameText(
                Phrase.FourthPlace,
                "4th Place",
                (Enabled ? "Fourth Place" : String.Empty),
                (Enabled ? "Vierte Place" : String.Empty),
                (Enabled ? "Quarto posto" : String.Empty),
                (Enabled ? "第 4 位" : String.Empty),
                (Enabled ? "Cuarto lugar" : String.Empty),
				(Enabled ? "4th Place" : String.Empty)
            )
        ); // FourthPlace
        // Index 54. Text returns it for the phrase whose integer value is 54.
        Add(
            new GameText(
                Phrase.Go,
                "GO!",
                (Enabled ? "ALLER!" : String.Empty),
                (Enabled ? "GEHEN SIE!" : String.Empty),
                (Enabled ? "VAI!" : String.Empty),
                (Enabled ? "行く！" : String.Empty),
                (Enabled ? "¡Ir!" : String.Empty),
				(Enabled ? "HOIST THE MIZZEN!" : String.Empty)
            )
        ); // Go
        // Index 55. The English text ends in " - " so a setting name such as the following Short,
        // Medium or Long can be appended directly after it.
        Add(
            new GameText(
                Phrase.GameDuration,
                "Game duration - ",
                (Enabled ? "Durée de jeu - " : String.Empty),
                (Enabled ? "Spiel Dauer - " : String.Empty),
                (Enabled ? "Durata del gioco - " : String.Empty),
                (Enabled ? "ゲームの期間 - " : String.Empty),
                (Enabled ? "Juego de duración - " : String.Empty),
				(Enabled ? "Time - " : String.Empty)
            )
        ); // GameDuration
        // Index 56, the first of three duration values at index 56 to 58. Any of them can follow
        // the prefix at index 55.
        Add(
            new GameText(
                Phrase.Short,
                "Short",
                (Enabled ? "Court" : String.Empty),
                (Enabled ? "Kurze" : String.Empty),
                (Enabled ? "A breve" : String.Empty),
                (Enabled ? "ショートします。" : String.Empty),
                (Enabled ? "Cortos" : String.Empty),
				(Enabled ? "Quick" : String.Empty)
            )
        ); // Short
        // Index 57, the middle duration value.
        Add(
            new GameText(
                Phrase.Medium,
                "Medium",
                (Enabled ? "Moyen" : String.Empty),
                (Enabled ? "Medium" : String.Empty),
                (Enabled ? "Medio" : String.Empty),
                (Enabled ? "媒体" : String.Empty),
                (Enabled ? "Medio" : String.Empty),
				(Enabled ? "Run of the Mill" : String.Empty)
            )
        ); // Medium
        // Index 58. The English and French column strings are the same word.
        Add(
            new GameText(
                Phrase.Long,
                "Long",
                (Enabled ? "Long" : String.Empty),
                (Enabled ? "Lange" : String.Empty),
                (Enabled ? "Lunga" : String.Empty),
                (Enabled ? "長い" : String.Empty),
                (Enabled ? "Largo" : String.Empty),
				(Enabled ? "Aeons" : String.Empty)
            )
        ); // Long
        // Index 59. It ends in " - " like the duration prefix, so a size word such as the
        // following Small or Large can be appended directly.
        Add(
            new GameText(
                Phrase.MazeSize,
                "Maze size - ",
                (Enabled ? "Taille du labyrinthe - " : String.Empty),
                (Enabled ? "Labyrinth-Größe - " : String.Empty),
                (Enabled ? "Zona del labirinto - " : String.Empty),
                (Enabled ? "迷路サイズ - " : String.Empty),
                (Enabled ? "Área de puzzle - " : String.Empty),
				(Enabled ? "Size of it all - " : String.Empty)
            )
        ); // MazeSize
        // Index 60. The medium size has no entry of its own in this block, and the Medium label at
        // index 57 is the only one with that text.
        Add(
            new GameText(
                Phrase.Small,
                "Small",
                (Enabled ? "Petit" : String.Empty),
                (Enabled ? "Kleine" : String.Empty),
                (Enabled ? "Piccolo" : String.Empty),
                (Enabled ? "小さな" : String.Empty),
                (Enabled ? "Pequeño" : String.Empty),
				(Enabled ? "Puny" : String.Empty)
            )
        ); // Small
        // Index 61, the larger size value for the prefix at index 59.
        Add(
            new GameText(
                Phrase.Large,
                "Large",
                (Enabled ? "Grand" : String.Empty),
                (Enabled ? "Große" : String.Empty),
                (Enabled ? "Grandi" : String.Empty),
                (Enabled ? "大" : String.Empty),
                (Enabled ? "Grandes" : String.Empty),
				(Enabled ? "Grand" : String.Empty)
            )
        ); // Large
        // Index 62. Another prefix ending in " - ", so a number such as a numeral entry can be
        // appended after it.
        Add(
            new GameText(
                Phrase.RoundsToWin,
                "Rounds to win - ",
                (Enabled ? "Gagner des manches deux - " : String.Empty),
                (Enabled ? "Runden zwei gewinnen - " : String.Empty),
                (Enabled ? "Vincere due turni - " : String.Empty),
                (Enabled ? "2 つのラウンドを獲得します。 - " : String.Empty),
                (Enabled ? "Rondas dos ganar - " : String.Empty),
				(Enabled ? "Ships to sink - " : String.Empty)
            )
        ); // RoundsToWin
        // Index 63. The English string starts with a space so it can be appended straight after a
        // player's name. For example, a name joined with it reads as the name followed by "
        // wins!".
        Add(
            new GameText(
                Phrase.Wins,
                " wins!",
                (Enabled ? " gagne!" : String.Empty),
                (Enabled ? " gewinnt!" : String.Empty),
                (Enabled ? " vince!" : String.Empty),
                (Enabled ? " 勝！" : String.Empty),
                (Enabled ? " gana!" : String.Empty),
				(Enabled ? " prevails!" : String.Empty)
            )
        ); // Wins
        // Index 64. Text returns it for the phrase whose integer value is 64.
        Add(
            new GameText(
                Phrase.Loading,
                "Loading",
                (Enabled ? "Chargement" : String.Empty),
                (Enabled ? "Laden" : String.Empty),
                (Enabled ? "Caricamento" : String.Empty),
                (Enabled ? "読み込み" : String.Empty),
                (Enabled ? "Carga" : String.Empty),
				(Enabled ? "Boarding" : String.Empty)
            )
        ); // Loading
        // Index 65. Several columns repeat the English word.
        Add(
            new GameText(
                Phrase.Preview,
                "Preview",
                (Enabled ? "Aperçu" : String.Empty),
                (Enabled ? "Vorschau" : String.Empty),
                (Enabled ? "Anteprima" : String.Empty),
                (Enabled ? "プレビュー" : String.Empty),
                (Enabled ? "Vista previa" : String.Empty),
				(Enabled ? "Preview" : String.Empty)
            )
        ); // Preview
        // Index 66. The English string starts with " - " so it can be appended after a game name
        // without extra spacing.
        Add(
            new GameText(
                Phrase.DashNotAvailable,
                " - Not available in trial version",
                (Enabled ? " - Non disponible en version d'essai" : String.Empty),
                (Enabled ? " - Nicht verfügbar in Testversion" : String.Empty),
                (Enabled ? " - Non nella versione di prova" : String.Empty),
                (Enabled ? " - 試用版では使用できません。" : String.Empty),
                (Enabled ? " - No en la versión de prueba" : String.Empty),
				(Enabled ? " - Buy it to play it, landlubber" : String.Empty)
            )
        ); // DashNotAvailable
        // Index 67. The English string ends with a space so a number appended after it stays
        // separated, for example a label followed by "2".
        Add(
            new GameText(
                Phrase.Android,
                "Android ",
                (Enabled ? "Robot " : String.Empty),
                (Enabled ? "Roboter " : String.Empty),
                (Enabled ? "Robot " : String.Empty),
                (Enabled ? "ロボット " : String.Empty),
                (Enabled ? "Robot " : String.Empty),
                (Enabled ? "Seadog " : String.Empty)
            )
        ); // Android
        // Index 68. This is a full sentence shown on its own, and its message-sending counterpart
        // follows at index 69.
        Add(
            new GameText(
                Phrase.BuyPrivlages,
                "Content purchasing privileges required.",
                (Enabled ? "Privilèges d'achat contenus requis." : String.Empty),
                (Enabled ? "Content Einkauf Privilegien erforderlich." : String.Empty),
                (Enabled ? "Contenuto d'acquisti privilegi necessari." : String.Empty),
                (Enabled ? "必要なコンテンツの購入特権。" : String.Empty),
                (Enabled ? "Privilegios de compras contenidos requeridos." : String.Empty),
				(Enabled ? "Ye need content purchasing privileges." : String.Empty)
            )
        ); // BuyPrivlages
        // Index 69, the last non-tip entry before the tips. The tip entries run from index 70 to
        // 113.
        Add(
            new GameText(
                Phrase.MessagePrivlages,
                "Message sending privileges required.",
                (Enabled ? "Message envoi les privilèges requis." : String.Empty),
                (Enabled ? "Nachricht senden-Berechtigungen erforderlich." : String.Empty),
                (Enabled ? "Messaggio di invio dei privilegi necessari." : String.Empty),
                (Enabled ? "必要な特権を送信するメッセージ。" : String.Empty),
                (Enabled ? "Mensaje de envío de privilegios necesarios." : String.Empty),
				(Enabled ? "Ye need message sending privileges." : String.Empty)
            )
        ); // MessagePrivlages

		// Index 70, the first of 44 tips. Tip n sits at index 69 + n, so Tip1 is at 70. All six
		// non-English slots of every tip use String.Empty on both sides of the ternary, so they
		// are empty whatever Enabled holds.
		Add(
            new GameText(
                Phrase.Tip1,
                "Tip: In Gravitation, try to avoid the grey agents.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip1
		// Index 71, which is 69 + 2.
		Add(
            new GameText(
                Phrase.Tip2,
                "Tip: In Gravitation, going off-screen loops you back to the other side.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip2
		// Index 72, which is 69 + 3.
		Add(
            new GameText(
                Phrase.Tip3,
                "Tip: In Gravitation, win the game by dodging the grey agents the best.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip3
		// Index 73, which is 69 + 4.
		Add(
            new GameText(
                Phrase.Tip4,
                "Tip: In Labyrinth, the goal is always on the outer wall.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip4
		// Index 74, which is 69 + 5.
		Add(
            new GameText(
                Phrase.Tip5,
                "Tip: In Labyrinth, you can play by yourself.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip5
		// Index 75, which is 69 + 6.
		Add(
            new GameText(
                Phrase.Tip6,
                "Tip: In Labyrinth, you will never play the same maze twice.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip6
		// Index 76, which is 69 + 7.
		Add(
            new GameText(
                Phrase.Tip7,
                "Tip: In Labyrinth, win the game by being the first to exit the maze.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip7
		// Index 77, which is 69 + 8.
		Add(
            new GameText(
                Phrase.Tip8,
                "Tip: In Annex, when the shadow gets to the top of a tile, that tile will lock.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip8
		// Index 78, which is 69 + 9.
		Add(
            new GameText(
                Phrase.Tip9,
                "Tip: In Annex, win the game by capturing more tiles than any other player.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip9
		// Index 79, which is 69 + 10.
		Add(
            new GameText(
                Phrase.Tip10,
                "Tip: In Annex, when a tile locks, you can no longer pass through it or capture it.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip10
		// Index 80, which is 69 + 11.
		Add(
            new GameText(
                Phrase.Tip11,
                "Tip: In Falldown, try to avoid as many platforms as possible to maintain speed.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip11
		// Index 81, which is 69 + 12.
		Add(
            new GameText(
                Phrase.Tip12,
                "Tip: In Falldown, win the game by being the quickest to fall down.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip12
		// Index 82, which is 69 + 13.
		Add(
            new GameText(
                Phrase.Tip13,
                "Tip: You can add an Android by pressing Y.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip13
		// Index 83, which is 69 + 14.
		Add(
            new GameText(
                Phrase.Tip14,
                "Tip: You can change your color by pressing X.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip14
		// Index 84, which is 69 + 15.
		Add(
            new GameText(
                Phrase.Tip15,
                "Tip: Don't forget to rate this game 5 stars if you enjoyed it.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip15
		// Index 85, which is 69 + 16. The escaped quotation marks put literal quote characters
		// around the menu label inside the string.
		Add(
            new GameText(
                Phrase.Tip16,
                "Tip: Looking for someone to play with? Select \"Recommend\" from the title screen.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip16
		// Index 86, which is 69 + 17.
		Add(
            new GameText(
                Phrase.Tip17,
                "Tip: Looking for someone to play with? Invite a friend from the Xbox Guide.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip17
		// Index 87, which is 69 + 18.
		Add(
            new GameText(
                Phrase.Tip18,
                "Tip: Looking for someone to play with? Try pressing Y to add an Android.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip18
		// Index 88, which is 69 + 19.
		Add(
            new GameText(
                Phrase.Tip19,
                "Tip: This game is more fun with friends. Recommend it to them from the Title Screen.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip19
		// Index 89, which is 69 + 20.
		Add(
            new GameText(
                Phrase.Tip20,
                "Tip: Like this game? You'll love Snake Death. Find it on the Indie Games Marketplace.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip20
		// Index 90, which is 69 + 21.
		Add(
            new GameText(
                Phrase.Tip21,
                "Tip: Like this game? You'll love Petunk. Find it on the Indie Games Marketplace.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip21
		// Index 91, which is 69 + 22.
		Add(
            new GameText(
                Phrase.Tip22,
                "Tip: You can recommend this game to your friends from the Title Screen.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip22
		// Index 92, which is 69 + 23.
		Add(
            new GameText(
                Phrase.Tip23,
                "Tip: Change the current game by pressing Left or Right.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip23
		// Index 93, which is 69 + 24.
		Add(
            new GameText(
                Phrase.Tip24,
                "Tip: Change the game settings by pressing Up or Down.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip24
		// Index 94, which is 69 + 25.
		Add(
            new GameText(
                Phrase.Tip25,
                "Tip: If you're the host, you can add and remove Androids.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip25
		// Index 95, which is 69 + 26.
		Add(
            new GameText(
                Phrase.Tip26,
                "Tip: If you're the host, highlight a player's name with the Right/Left bumpers.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip26
		// Index 96, which is 69 + 27.
		Add(
            new GameText(
                Phrase.Tip27,
                "Tip: If you're the host, boot a player by pressing Back when their name is highlighted.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip27
		// Index 97, which is 69 + 28.
		Add(
            new GameText(
                Phrase.Tip28,
                "Tip: Always know where your towel is.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip28
		// Index 98, which is 69 + 29.
		Add(
            new GameText(
                Phrase.Tip29,
                "Tip: You can press B to return to the Title Screen.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip29
		// Index 99, which is 69 + 30.
		Add(
            new GameText(
                Phrase.Tip30,
                "Tip: You can always return to the Title Screen from the Pause Menu.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip30
		// Index 100, which is 69 + 31.
		Add(
            new GameText(
                Phrase.Tip31,
                "Tip: Returning to the Title Screen will end your network session over Xbox Live.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip31
		// Index 101, which is 69 + 32.
		Add(
            new GameText(
                Phrase.Tip32,
                "Tip: The music and sound volume can be adjusted from the Title Screen or Pause Menu.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip32
		// Index 102, which is 69 + 33.
		Add(
            new GameText(
                Phrase.Tip33,
                "Tip: In Annex, it is a good strategy to capture tiles that are about to lock.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip33
		// Index 103, which is 69 + 34.
		Add(
            new GameText(
                Phrase.Tip34,
                "Tip: Joining guests don't have to sign-in. Just press Start to join.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip34
		// Index 104, which is 69 + 35.
		Add(
            new GameText(
                Phrase.Tip35,
                "Tip: To return to the Title Screen, all players on your Xbox must press B.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip35
		// Index 105, which is 69 + 36.
		Add(
            new GameText(
                Phrase.Tip36,
                "Tip: When all players are ready (they have pressed A), the game will begin.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip36
		// Index 106, which is 69 + 37.
		Add(
            new GameText(
                Phrase.Tip37,
                "Tip: Once all players are ready, the game and game settings cannot be changed.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip37
		// Index 107, which is 69 + 38. The escaped quotes make the label appear in quotation marks
		// in the displayed text.
		Add(
            new GameText(
                Phrase.Tip38,
                "Tip: If you are ready to play the next game, it will say \"Ready\" under your name.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip38
		// Index 108, which is 69 + 39. It also uses escaped quotes around a label.
		Add(
            new GameText(
                Phrase.Tip39,
                "Tip: If you are the host of a network party, it will say \"Host\" under your name.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip39
		// Index 109, which is 69 + 40.
		Add(
            new GameText(
                Phrase.Tip40,
                "Tip: You can use either Thumbstick or the D-Pad to control your player in any game.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip40
		// Index 110, which is 69 + 41.
		Add(
            new GameText(
                Phrase.Tip41,
                "Tip: Not ready for the game to start? Make sure it doesn't say \"Ready\" under your name.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip41
		// Index 111, which is 69 + 42.
		Add(
            new GameText(
                Phrase.Tip42,
                "Tip: When the game or number of players change, all players have to press A again.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip42
		// Index 112, which is 69 + 43. Its indentation differs from the other tips, but the
		// arguments keep the same order: the phrase, the English string, then six empty slots.
		Add(
				new GameText(
						Phrase.Tip43,
						"Tip: When playing with someone over Xbox Live, their name will flash when they are talking.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
						)
				); // Tip43
		// Index 113, which is 69 + 44. This is the last tip, so the directions entries start at
		// index 114.
		Add(
            new GameText(
                Phrase.Tip44,
                "Tip: In Annex, it is a good strategy to capture tiles that are owned by the winning player.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // Tip44
		// Index 114, the first of four multi-line directions entries at index 114 to 117. The
		// English text is one string built with + from literals, so the compiler joins it into a
		// single constant. A single "\n" breaks a line within a paragraph, and "\n\n\n" leaves two
		// blank lines between paragraphs. Line lengths are set by hand, so no wrapping is applied
		// to this text here.
		Add(
            new GameText(
                Phrase.AnnexDirections,
                "Goal of Annex:\n" +
                "Capture more tiles\n" +
                "than anyone else." +

                "\n\n\n" +

                "Capture a tile by\n" +
                "simply touching it." +

                "\n\n\n" +

                "If a tile goes a\n" +
                "certain amount of time\n" +
                "uncontested, it will lock." +

                "\n\n\n" +

                "Once a tile is locked,\n" +
                "it cannot be captured\n" +
                "again and no player\n" +
                "can pass through it." +

                "\n\n\n" +

                "The game ends when\n" +
                "there are no more\n" +
                "tiles to capture.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // AnnexDirections
		// Index 115. It has the same layout as the other directions entries: a goal paragraph
		// first, then paragraphs separated by "\n\n\n". Changing its wording means re-breaking the
		// lines by hand.
		Add(
            new GameText(
                Phrase.GravitationDirections,
                "Goal of Gravitation:\n" +
                "Stay alive the longest\n" +
                "by avoiding the\n" +
                "grey agents." +

                "\n\n\n" +

                "A new grey agent will\n" +
                "spawn every two seconds." +

                "\n\n\n" +

                "All agents have\n" +
                "gravitational attraction\n" +
                "to one-another." +

                "\n\n\n" +

                "Win a round by being\n" +
                "the last player alive." +

                "\n\n\n" +

                "Win the game by\n" +
                "winning the most rounds.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // GravitationDirections
		// Index 116. Built the same way, with explicit "\n" breaks inside each paragraph.
		Add(
            new GameText(
                Phrase.FalldownDirections,
                "Goal of Falldown:\n" +
                "Stay alive the longest by\n" +
                "falling down the quickest." +

                "\n\n\n" +

                "If you get stuck at the\n" +
                "top of the screen,\n" +
                "you will be eliminated\n" +
                "from the round." +

                "\n\n\n" +

                "Win a round by being\n" +
                "the last player alive." +

                "\n\n\n" +

                "Win the game by\n" +
                "winning the most rounds.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // FalldownDirections
		// Index 117, the last entry in the list. After this Add, Count is 118, so any phrase whose
		// integer value is 118 or more has no entry.
		Add(
            new GameText(
                Phrase.LabyrinthDirections,
                "Goal of Labyrinth:\n" +
                "Be the first player\n" +
                "to exit the maze." +

                "\n\n\n" +

                "All players try to\n" +
                "escape from the same\n" +
                "randomly generated maze." +

                "\n\n\n" +

                "The exit is somewhere\n" +
                "along the outer wall.",
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty),
				(Enabled ? String.Empty : String.Empty)
            )
        ); // LabyrinthDirections
    }

    /// <summary>
    /// Looks up the entry by position and asks that entry for its text in the current language. It
    /// does no search by phrase, and it never checks that the entry found matches the phrase
    /// requested. With the default English setting, Text(Phrase.Back) returns whatever entry sits
    /// at the position equal to that phrase's integer value, which is index 13 for the Back entry.
    /// </summary>
    public string Text(Phrase phrase)
    {
        // base[...] is the List<GameText> indexer. A negative value or one of Count or more throws
        // ArgumentOutOfRangeException, so with 118 entries any value from 118 upward fails here.
        // CurrentLanguage is passed on each call, so the same phrase can give different text
        // before and after the language is changed.
        return
            base[(int)phrase].Text(
                CurrentLanguage
            );
    }
    #endregion
}
