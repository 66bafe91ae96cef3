/*
 * Holds the game's interface texts in nine languages and hands out the one for the currently
 * selected language. A static field picks the language, a nested enum names the languages, and one
 * dictionary maps each enum value to its own table of text keys and translated strings. Every
 * property getter looks up its own fixed key in the table for the selected language at the moment
 * it is called, so changing the language affects only strings read afterwards. Some texts carry
 * composite-format placeholders such as {0} that callers must fill, and a missing language table
 * or key surfaces as a KeyNotFoundException from the getter.
 */
using System.Collections.Generic;

/// <summary>
/// Static, so any script can read texts without holding an instance; all state sits in the two
/// static fields below, and the type initializer builds the whole nested table once before the
/// first member is read.
/// </summary>
public static class Locale {
    /// <summary>
    /// Selected language, read by every getter on each call; it starts as English, and assigning a
    /// new value switches all later lookups without any rebuild, while strings already fetched keep
    /// the old language. It is a plain mutable field, so any code can change it.
    /// </summary>
    public static Locales Current = Locales.English;

    /// <summary>
    /// Names the languages that have a translation table; the members take the implicit values 0 to
    /// 8 in declaration order, so casting an int outside that range yields a value with no table,
    /// and any getter would then throw KeyNotFoundException.
    /// </summary>
    public enum Locales {
        /// <summary>
        /// Value 0, so it is also default(Locales) and matches the initial value of Current.
        /// </summary>
        English,
        /// <summary>
        /// Its table stores the month abbreviations and all other texts in Cyrillic, so whatever
        /// draws these strings needs glyphs for that script.
        /// </summary>
        Russian,
        German,
        French,
        Italian,
        Polish,
        Spanish,
        Czech,
        /// <summary>
        /// Last member, value 8; its table reports the STEAM_ID "brazilian" and the LocaleName
        /// "Português brasileiro", so neither text matches the enum name.
        /// </summary>
        Portuguese
    }

    /// <summary>
    /// Outer key is the language, inner key is the text name used by the getters below; readonly
    /// stops only reassignment of the field, while both dictionary levels stay mutable. The
    /// collection initializer calls Add for each pair, so a repeated key at either level throws
    /// ArgumentException while the type initializes, and the class then becomes unusable. Each
    /// getter indexes both levels directly, so a missing language or key throws
    /// KeyNotFoundException instead of returning a fallback. To list texts for languages other than
    /// Current, such as every LocaleName for a picker, read this dictionary directly.
    /// </summary>
    public static readonly Dictionary<Locales, Dictionary<string, string>> translation = new Dictionary<Locales, Dictionary<string, string>> {
        {
            Locales.English, new Dictionary<string, string> {
                { "STEAM_ID", "english" },
                { "LocaleName", "English" },
                { "Language", "Language" },

                { "Victory", "Mission accomplished" },
                { "Defeat", "Mission failed" },

                { "Briefing", "Mission Objectives" },

                { "Menu", "Menu" },
                { "Continue", "Continue" },
                { "Restart", "Restart" },
                { "Begin", "Start" },
                { "Finish", "Finish" },
                { "Settings", "Settings" },
                { "Quit", "Quit" },

                { "Passed", "Achieved" },
                { "Failed", "Failed" },

                { "DefeatLimiterZeroBalanceMessage", "You are bankrupt." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "The special train crashed." },
                { "LevelBonusCollectMoney", "Earn at least {0}." },
                { "LevelBonusSpendMoney", "Spend at least {0}." },
                { "LevelBonusNoCrashes", "Avoid train crashes." },
                { "LevelBonusAdvancedTrains", "Dispatch at least {0} additional trains." },
                { "LevelBonusAdvancedTrain", "Dispatch at least one additional train." },
                { "LevelBonusRailsPainted", "Build {0} or more track tiles." },
                { "LevelBonusNoRailsRemoving", "Do not destroy tracks." },
                { "LevelBonusNoTrainControl", "Do not stop trains." },
                { "LevelBonusNoWrongCities", "Do not allow a train to arrive at the wrong station." },
                { "LevelBonusDestroyObjects", "Destroy objects with total worth at least {0}." },
                { "LevelBonusDoNotDestroyObjects", "Do not destroy objects with total worth over {0}." },

                { "TooltipControlButton", "Switch mode" },
                { "TooltipBuildButton", "Build mode" },
                { "TooltipDestroyButton", "Demolish mode" },
                { "TooltipAddTrainButton", "Schedule an additional train" },
                { "TooltipPauseButton", "Pause" },
                { "TooltipResumeButton", "Resume" },
                { "TooltipMenuButton", "Open menu" },
                { "TooltipTimeSlider", "Game speed" },
                { "TooltipExitButton", "Exit to menu" },
                { "TooltipContinueButton", "Continue playing" },
                { "TooltipRestartButton", "Restart level" },
                { "TooltipQuit", "Quit" },
                { "TooltipClassic", "Standard Play mode.\nDispatch trains, complete extra objectives, avoid bankruptcy." },
                { "TooltipSandbox", "Sandbox Play mode with no money or fees involved.\nBuild your dream railroad." },

                { "Classic", "Classic" },
                { "Sandbox", "Sandbox" },

                { "SoundSettings", "Sound Settings" },
                { "Effects", "Effects" },
                { "Music", "Music" },
                { "VideoSettings", "Video Settings" },
                { "Resolution", "Resolution" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Quality" },
                { "ColorblindMode", "Colorblind mode" },
                { "Fullscreen", "Fullscreen" },
                { "Controls", "Controls" },
                { "InvertZoom", "Invert zoom" },
                { "ScrollSpeed", "Scroll speed" },
                { "ControlMode", "Switch mode" },
                { "BuildMode", "Build mode" },
                { "DemolitionMode", "Demolish mode" },
                { "AddTrain", "Schedule an additional train" },
                { "Pause", "Pause" },
                { "SpeedUp", "Speed Up" },
                { "SpeedDown", "Slow Down" },
                { "NormalSpeed", "Normal Speed" },
                { "DoubleSpeed", "Double Speed" },
                { "QuadSpeed", "Quadruple speed" },
                { "Options", "Menu" },
                { "QualityFastest", "Fastest" },
                { "QualityGood", "Good" },
                { "QualityFantastic", "Fantastic" },
                { "QualityRecommended", "Recommended" },
                { "Apply", "Apply" },
                { "DeleteProgress", "Clear game progress" },
                { "Delete", "Confirm" },
                { "Cancel", "Cancel" },

                { "Tutorial1", "Complete the track by dragging tracks from a green tile." },
                { "Tutorial2", "Track construction on occupied tiles costs more. Change your route by dragging the rails back" },
                { "Tutorial3", "Create junctions and switches. Demolish redundant tracks, and objects that are in your way." },
                { "Tutorial4", "You can stop the train and reverse it, or start again." },
                { "Tutorial5", "Direct the trains to the stations of matching color." },
                { "Tutorial5CB", "Direct the train to the station with the matching letter." },
                { "Tutorial6", "The sooner a train arrives at its destination, \nthe more money you earn." },
                { "Tutorial7", "Taxes are automatically paid \nat the end of every year." },
                { "Tutorial8", "Your primary objective is to complete \nthe mission without going bankrupt." },
                { "Tutorial9", "For a fee, you can send a train out early." },
                { "Tutorial10", "Train standing by. \nClick to dispatch." },
                { "Tutorial11", "Get the train to the blue town." },
                { "Tutorial12", "Get the train to the red town." },
                { "Tutorial13", "Get the train to the yellow town." },

                { "NotEnoughFunds", "Insufficient funds" },
                { "Bill", "Annual tax: {0}" },
                { "Loading", "Loading" },
                { "Months", "Jan, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec" },
                { "UsageDisclaimer", "Version {0}" }
            }
        },
        {
            Locales.Russian, new Dictionary<string, string> {
                { "STEAM_ID", "russian" },
                { "LocaleName", "Русский" },
                { "Language", "Язык" },

                { "Victory", "Победа!" },
                { "Defeat", "Поражение!" },

                { "Briefing", "Цели уровня" },

                { "Menu", "Меню" },
                { "Continue", "Продолжить" },
                { "Restart", "Перезапустить" },
                { "Begin", "Начать" },
                { "Finish", "Завершить" },
                { "Settings", "Настройки" },
                { "Quit", "Выйти" },

                { "Passed", "Получено" },
                { "Failed", "Провалено" },

                { "DefeatLimiterZeroBalanceMessage", "Вы - банкрот!" },
                { "DefeatLimiterSpecialTrainCrashedMessage", "Специальный поезд уничтожен" },
                { "LevelBonusCollectMoney", "Заработайте как минимум {0}" },
                { "LevelBonusSpendMoney", "Потратьте как минимум {0}" },
                { "LevelBonusNoCrashes", "Не допускайте аварий" },
                { "LevelBonusAdvancedTrains", "Доставьте как минимум {0} дополнительных поездов" },
                { "LevelBonusAdvancedTrain", "Доставьте как минимум один дополнительный поезд" },
                { "LevelBonusRailsPainted", "Постройте {0} сегментов путей" },
                { "LevelBonusNoRailsRemoving", "Не удаляйте построенные пути" },
                { "LevelBonusNoTrainControl", "Не останавливайте поезда" },
                { "LevelBonusNoWrongCities", "Направляйте поезда только на соответствующие станции" },
                { "LevelBonusDestroyObjects", "Удалите объектов на {0} или больше" },
                { "LevelBonusDoNotDestroyObjects", "Не удаляйте объектов более чем на {0}" },

                { "TooltipControlButton", "Режим переключения" },
                { "TooltipBuildButton", "Режим постройки" },
                { "TooltipDestroyButton", "Режим удаления" },
                { "TooltipAddTrainButton", "Заказать дополнительный поезд" },
                { "TooltipPauseButton", "Пауза" },
                { "TooltipResumeButton", "Продолжить" },
                { "TooltipMenuButton", "Открыть меню" },
                { "TooltipTimeSlider", "Скорость игры" },
                { "TooltipExitButton", "Выйти в меню" },
                { "TooltipContinueButton", "Продолжить" },
                { "TooltipRestartButton", "Перезапустить" },
                { "TooltipQuit", "Выйти" },
                { "TooltipClassic", "Обычный режим игры.\nДоставляйте поезда, выполняйте задания, избегайте банкротства" },
                { "TooltipSandbox", "Свободный режим игры без денег и штрафов.\nПостройте железную дорогу своей мечты!" },
                
                { "Classic", "Классический" },
                { "Sandbox", "Песочница" },

                { "SoundSettings", "Настройки звука" },
                { "Effects", "Эффекты" },
                { "Music", "Музыка" },
                { "VideoSettings", "Настройки экрана" },
                { "Resolution", "Разрешение" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Качество" },
                { "ColorblindMode", "Режим для дальтоников" },
                { "Fullscreen", "Полный экран" },
                { "Controls", "Управление" },
                { "InvertZoom", "Инвертировать колесико мыши" },
                { "ScrollSpeed", "Скорость прокрутки" },
                { "ControlMode", "Режим переключения" },
                { "BuildMode", "Режим постройки" },
                { "DemolitionMode", "Режим удаления" },
                { "AddTrain", "Заказать дополнительный поезд" },
                { "Pause", "Пауза" },
                { "SpeedUp", "Увеличить скорость" },
                { "SpeedDown", "Уменьшить скорость" },
                { "NormalSpeed", "Нормальная скорость" },
                { "DoubleSpeed", "Удвоенная скорость" },
                { "QuadSpeed", "Четырехкратная скорость" },
                { "Options", "Меню" },
                { "QualityFastest", "Быстро" },
                { "QualityGood", "Хорошо" },
                { "QualityFantastic", "Красиво" },
                { "QualityRecommended", "Рекомендуемое" },
                { "Apply", "Применить" },
                { "DeleteProgress", "Удалить сохраненный прогресс" },
                { "Delete", "Удалить" },
                { "Cancel", "Отменить" },

                { "Tutorial1", "Достройте путь, протянув рельсы из зеленой клетки" },
                { "Tutorial2", "Строительство через занятые клетки - дороже. Корректируйте маршрут, возвращаясь назад" },
                { "Tutorial3", "Стройте перекрестки и стрелки. Удаляйте ненужные пути и мешающие объекты" },
                { "Tutorial4", "Поезд можно остановить, запустить заново или развернуть" },
                { "Tutorial5", "Направляйте поезда в соответствующие по цвету станции" },
                { "Tutorial5CB", "Направляйте поезд на станцию с соответствующей буквой" },
                { "Tutorial6", "Чем быстрее поезд попадает на станцию, тем больше денег он приносит" },
                { "Tutorial7", "В конце года собираются налоги" },
                { "Tutorial8", "Цель игры - не обанкротиться до конца уровня" },
                { "Tutorial9", "Заказать платный дополнительный поезд" },
                { "Tutorial10", "Поезд ждет!\nКликните, чтобы отправить" },
                { "Tutorial11", "Доставьте поезд в синий город" },
                { "Tutorial12", "Доставьте поезд в красный город" },
                { "Tutorial13", "Доставьте поезд в желтый город" },

                { "NotEnoughFunds", "Недостаточно денег" },
                { "Bill", "Годовой налог: {0}" },
                { "Loading", "Загрузка" },
                { "Months", "янв, фев, март, апр, май, июнь, июль, авг, сент, окт, ноя, дек" },
                { "UsageDisclaimer", "Версия {0}" }
            }
        },
        {
            Locales.German, new Dictionary<string, string> {
                { "STEAM_ID", "german" },
                { "LocaleName", "Deutsch" },
                { "Language", "Sprache" },

                { "Victory", "Mission erfolgreich" },
                { "Defeat", "Mission gescheitert" },

                { "Briefing", "Missionsziele" },

                { "Menu", "Menü" },
                { "Continue", "Fortsetzen" },
                { "Restart", "Neustart" },
                { "Begin", "Start" },
                { "Finish", "Abschließen" },
                { "Settings", "Einstellungen" },
                { "Quit", "Beenden" },

                { "Passed", "Geschafft" },
                { "Failed", "Verpasst" },

                { "DefeatLimiterZeroBalanceMessage", "Du bist pleite." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "Der Sonderzug ist verunglückt." },
                { "LevelBonusCollectMoney", "Verdiene mindestens {0}." },
                { "LevelBonusSpendMoney", "Gib mindestens {0} aus." },
                { "LevelBonusNoCrashes", "Vermeide Zugunglücke." },
                { "LevelBonusAdvancedTrains", "Setze mindestens {0} zusätzliche Züge ein." },
                { "LevelBonusAdvancedTrain", "Setze mindestens 1 zusätzlichen Zug ein." },
                { "LevelBonusRailsPainted", "Kaufe mindestens {0} weitere Streckenteile." },
                { "LevelBonusNoRailsRemoving", "Zerstöre keine Schienen." },
                { "LevelBonusNoTrainControl", "Halte keine Züge auf." },
                { "LevelBonusNoWrongCities", "Lass nicht zu, dass ein Zug den falschen Bahnhof anfährt." },
                { "LevelBonusDestroyObjects", "Zerstöre Objekte im Gesamtwert von mindestens {0}." },
                { "LevelBonusDoNotDestroyObjects", "Bewahre Objekte im Gesamtwert von mindestens {0} vor der Zerstörung." },

                { "TooltipControlButton", "Modus umschalten" },
                { "TooltipBuildButton", "Baumodus" },
                { "TooltipDestroyButton", "Abrissmodus" },
                { "TooltipAddTrainButton", "Weiteren Zug einsetzen." },
                { "TooltipPauseButton", "Pause" },
                { "TooltipResumeButton", "Fortfahren" },
                { "TooltipMenuButton", "Menü öffnen" },
                { "TooltipTimeSlider", "Spieltempo" },
                { "TooltipExitButton", "Zurück zum Menü" },
                { "TooltipContinueButton", "Spiel fortsetzen" },
                { "TooltipRestartButton", "Level neu starten" },
                { "TooltipQuit", "Beenden" },
                { "TooltipClassic", "Standard-Spielmodus.\nZüge einsetzen, Extra-Ziele erreichen, Pleite vermeiden." },
                { "TooltipSandbox", "Freier Spielmodus ohne Geld oder Gebühren.\nErschaffe die Eisenbahn deiner Träume." },

                { "Classic", "Klassisch" },
                { "Sandbox", "Freies Spiel" },
                
                { "SoundSettings", "Sound-Einstellungen" },
                { "Effects", "Effekte" },
                { "Music", "Musik" },
                { "VideoSettings", "Grafik-Einstellungen" },
                { "Resolution", "Auflösung" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Qualität" },
                { "ColorblindMode", "Modus für Farbenblinde" },
                { "Fullscreen", "Vollbild" },
                { "Controls", "Steuerung" },
                { "InvertZoom", "Zoom umkehren" },
                { "ScrollSpeed", "Scrolltempo" },
                { "ControlMode", "Modus umschalten" },
                { "BuildMode", "Baumodus" },
                { "DemolitionMode", "Abrissmodus" },
                { "AddTrain", "Weiteren Zug einsetzen." },
                { "Pause", "Pause" },
                { "SpeedUp", "Erhöhen" },
                { "SpeedDown", "Verringern" },
                { "NormalSpeed", "Normales Tempo" },
                { "DoubleSpeed", "2x Tempo" },
                { "QuadSpeed", "4x Tempo" },
                { "Options", "Menü" },
                { "QualityFastest", "Schnell" },
                { "QualityGood", "Gut" },
                { "QualityFantastic", "Fantastisch" },
                { "QualityRecommended", "Empfohlen" },
                { "Apply", "Übernehmen" },
                { "DeleteProgress", "Spielfortschritt löschen" },
                { "Delete", "Bestätigen" },
                { "Cancel", "Abbrechen" },

                { "Tutorial1", "Vollende das Schienennetz, indem du Schienen von einem grünen Feld aus verlegst." },
                { "Tutorial2", "Das Verlegen von Schienen auf bereits belegten Feldern ist teurer. Ändere die Route, indem du die Schienen wieder zurückziehst." },
                { "Tutorial3", "Platziere Gabelungen und Weichen. Reiße überflüssige Schienen und Objekte wieder ab, die dir im Weg sind." },
                { "Tutorial4", "Du kannst den Zug anhalten, umkehren oder erneut losfahren lassen." },
                { "Tutorial5", "Schicke die Züge zu Bahnhöfen der passenden Farben." },
                { "Tutorial5CB", "Schicke den Zug zum Bahnhof der passenden Farbe." },
                { "Tutorial6", "Je eher der Zug sein Ziel erreicht, \ndesto mehr Geld verdienst du." },
                { "Tutorial7", "Steuern werden automatisch \nam Ende des Jahres bezahlt." },
                { "Tutorial8", "Dein Hauptziel besteht darin, \ndie Mission abzuschließen, ohne Pleite zu gehen." },
                { "Tutorial9", "Gegen eine Gebühr kannst du schon früher einen Zug auf den Weg schicken." },
                { "Tutorial10", "Zug wartet. \nPer Klick losschicken." },
                { "Tutorial11", "Schicke den Zug zur blauen Stadt." },
                { "Tutorial12", "Schicke den Zug zur roten Stadt." },
                { "Tutorial13", "Schicke den Zug zur gelben Stadt." },

                { "NotEnoughFunds", "Nicht genug Geld" },
                { "Bill", "Jährliche Steuer\n{0}\n~~~~~~~~\n" },
                { "Loading", "Laden ..." },
                { "Months", "Jan, Feb, Mär, Apr, Mai, Jun, Jul, Aug, Sep, Okt, Nov, Dez" },
                { "UsageDisclaimer", "Version {0}" }
            }
        },
        {
            Locales.French, new Dictionary<string, string> {
                { "STEAM_ID", "french" },
                { "LocaleName", "Français" },
                { "Language", "Langue" },

                { "Victory", "Mission accomplie" },
                { "Defeat", "Échec de la mission" },

                { "Briefing", "Objectifs de mission" },

                { "Menu", "Menu" },
                { "Continue", "Continuer" },
                { "Restart", "Recommencer" },
                { "Begin", "Commencer" },
                { "Finish", "Terminer" },
                { "Settings", "Paramètres" },
                { "Quit", "Quitter" },

                { "Passed", "Réussi" },
                { "Failed", "Échec" },

                { "DefeatLimiterZeroBalanceMessage", "Vous avez fait banqueroute\u00a0!" },
                { "DefeatLimiterSpecialTrainCrashedMessage", "Le train spécial a eu un accident." },
                { "LevelBonusCollectMoney", "Gagner au moins {0}." },
                { "LevelBonusSpendMoney", "Dépenser au moins {0}." },
                { "LevelBonusNoCrashes", "Éviter les accidents de trains." },
                { "LevelBonusAdvancedTrains", "Mettre en circulation au moins {0} trains supplémentaires." },
                { "LevelBonusAdvancedTrain", "Mettre en circulation au moins 1 train supplémentaire." },
                { "LevelBonusRailsPainted", "Construire au moins {0} sections de voie." },
                { "LevelBonusNoRailsRemoving", "Ne détruire aucune voie." },
                { "LevelBonusNoTrainControl", "N'arrêter aucun train." },
                { "LevelBonusNoWrongCities", "Aucun train ne doit arriver dans la mauvaise gare." },
                { "LevelBonusDestroyObjects", "Détruire pour au moins {0} d'objets." },
                { "LevelBonusDoNotDestroyObjects", "Ne pas détruire pour plus de {0} d'objets." },

                { "TooltipControlButton", "Mode Aiguillage" },
                { "TooltipBuildButton", "Mode Construction" },
                { "TooltipDestroyButton", "Mode Démolition" },
                { "TooltipAddTrainButton", "Programmer un train supplémentaire" },
                { "TooltipPauseButton", "Pause" },
                { "TooltipResumeButton", "Reprendre" },
                { "TooltipMenuButton", "Ouvrir le menu" },
                { "TooltipTimeSlider", "Vitesse du jeu" },
                { "TooltipExitButton", "Retour au menu" },
                { "TooltipContinueButton", "Continuer à jouer" },
                { "TooltipRestartButton", "Recommencer ce niveau" },
                { "TooltipQuit", "Quitter" },
                { "TooltipClassic", "Mode standard\nMettez en circulation des trains, atteignez les objectifs bonus, évitez la banqueroute." },
                { "TooltipSandbox", "Mode bac à sable (sans argent ni frais)\nConstruisez la voie ferrée de vos rêves." },

                { "Classic", "Classique" },
                { "Sandbox", "Bac à sable" },

                { "SoundSettings", "Configuration audio" },
                { "Effects", "Effets" },
                { "Music", "Musique" },
                { "VideoSettings", "Configuration vidéo" },
                { "Resolution", "Résolution" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Qualité" },
                { "ColorblindMode", "Mode daltonien" },
                { "Fullscreen", "Plein écran" },
                { "Controls", "Commandes" },
                { "InvertZoom", "Inverser le zoom" },
                { "ScrollSpeed", "Vitesse de défilement" },
                { "ControlMode", "Mode Aiguillage" },
                { "BuildMode", "Mode Construction" },
                { "DemolitionMode", "Mode Démolition" },
                { "AddTrain", "Programmer un train supplémentaire" },
                { "Pause", "Pause" },
                { "SpeedUp", "Accélérer" },
                { "SpeedDown", "Ralentir" },
                { "NormalSpeed", "Vitesse normale" },
                { "DoubleSpeed", "Double vitesse" },
                { "QuadSpeed", "Quadruple vitesse" },
                { "Options", "Menu" },
                { "QualityFastest", "Plus rapide" },
                { "QualityGood", "Bonne" },
                { "QualityFantastic", "Fantastique" },
                { "QualityRecommended", "Recommandée" },
                { "Apply", "Appliquer" },
                { "DeleteProgress", "Réinitialiser la progression du jeu" },
                { "Delete", "Confirmer" },
                { "Cancel", "Annuler" },
                
                { "Tutorial1", "Complétez la voie en tirant des voies depuis une case verte." },
                { "Tutorial2", "La construction de voie sur des cases occupées coûte plus cher. Modifiez votre itinéraire en rebroussant chemin." },
                { "Tutorial3", "Créez des jonctions et des aiguillages. Démolissez les voies redondantes et les objets gênants." },
                { "Tutorial4", "Vous pouvez arrêter le train et le retourner, ou bien recommencer." },
                { "Tutorial5", "Dirigez les trains vers les gares de la même couleur." },
                { "Tutorial5CB", "Dirigez le train vers la gare portant la même lettre." },
                { "Tutorial6", "Plus vite un train arrive à destination,\nplus vous gagnez d'argent." },
                { "Tutorial7", "Les taxes sont payées automatiquement\nau terme de chaque année." },
                { "Tutorial8", "Votre objectif principal consiste à terminer\n la mission sans faire banqueroute." },
                { "Tutorial9", "Payez des frais pour faire partir un train en avance." },
                { "Tutorial10", "Train en attente.\nCliquez pour le mettre en circulation." },
                { "Tutorial11", "Amenez le train jusqu'à la ville bleue." },
                { "Tutorial12", "Amenez le train jusqu'à la ville rouge." },
                { "Tutorial13", "Amenez le train jusqu'à la ville jaune." },
                
                { "NotEnoughFunds", "Fonds insuffisants" },
                { "Bill", "Taxes annuelles: {0}" },
                { "Loading", "Chargement..." },
                { "Months", "Jan, Fév, Mar, Avr, Mai, Jun, Jul, Aoû, Sep, Oct, Nov, Déc" },
                { "UsageDisclaimer", "Version {0}" }
            }
        },
        {
            Locales.Italian, new Dictionary<string, string> {
                { "STEAM_ID", "italian" },
                { "LocaleName", "Italiano" },
                { "Language", "Lingua" },

                { "Victory", "Missione compiuta" },
                { "Defeat", "Missione fallita" },

                { "Briefing", "Obiettivi della missione" },

                { "Menu", "Menu" },
                { "Continue", "Continua" },
                { "Restart", "Ricomincia" },
                { "Begin", "Inizia" },
                { "Finish", "Finisci" },
                { "Settings", "Impostazioni" },
                { "Quit", "Esci" },

                { "Passed", "Riuscito" },
                { "Failed", "Fallito" },

                { "DefeatLimiterZeroBalanceMessage", "Sei in bancarotta." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "Il treno speciale ha avuto un incidente." },
                { "LevelBonusCollectMoney", "Guadagna almeno {0}." },
                { "LevelBonusSpendMoney", "Spendi almeno {0}." },
                { "LevelBonusNoCrashes", "Evita gli incidenti." },
                { "LevelBonusAdvancedTrains", "Fai partire almeno {0} treni aggiuntivi." },
                { "LevelBonusAdvancedTrain", "Fai partire almeno un treno aggiuntivo." },
                { "LevelBonusRailsPainted", "Costruisci {0} o più caselle dei binari." },
                { "LevelBonusNoRailsRemoving", "Non distruggere i binari." },
                { "LevelBonusNoTrainControl", "Non fermare i treni." },
                { "LevelBonusNoWrongCities", "Non permettere a un treno di raggiungere la stazione sbagliata." },
                { "LevelBonusDestroyObjects", "Distruggi oggetti per un valore totale di almeno {0}." },
                { "LevelBonusDoNotDestroyObjects", "Non distruggere oggetti per un valore totale superiore a {0}." },

                { "TooltipControlButton", "Cambia modalità" },
                { "TooltipBuildButton", "Modalità costruzione" },
                { "TooltipDestroyButton", "Modalità demolizione" },
                { "TooltipAddTrainButton", "Programma un treno aggiuntivo" },
                { "TooltipPauseButton", "Pausa" },
                { "TooltipResumeButton", "Riprendi" },
                { "TooltipMenuButton", "Apri menu" },
                { "TooltipTimeSlider", "Velocità del gioco" },
                { "TooltipExitButton", "Torna al menu" },
                { "TooltipContinueButton", "Continua a giocare" },
                { "TooltipRestartButton", "Ricomincia livello" },
                { "TooltipQuit", "Esci" },
                { "TooltipClassic", "Modalità standard.\nFai partire treni, completa obiettivi extra ed evita la bancarotta." },
                { "TooltipSandbox", "Modalità sandbox senza soldi e costi.\nCostruisci la ferrovia dei tuoi sogni." },
                
                { "Classic", "Classico" },
                { "Sandbox", "Sandbox" },

                { "SoundSettings", "Impostazioni audio" },
                { "Effects", "Effetti" },
                { "Music", "Musica" },
                { "VideoSettings", "Impostazioni video" },
                { "Resolution", "Risoluzione" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Qualità" },
                { "ColorblindMode", "Modalità daltonici" },
                { "Fullscreen", "Schermo intero" },
                { "Controls", "Comandi" },
                { "InvertZoom", "Inverti zoom" },
                { "ScrollSpeed", "Velocità di scorrimento" },
                { "ControlMode", "Cambia modalità" },
                { "BuildMode", "Modalità costruzione" },
                { "DemolitionMode", "Modalità demolizione" },
                { "AddTrain", "Programma un treno aggiuntivo." },
                { "Pause", "Pausa" },
                { "SpeedUp", "Accelera" },
                { "SpeedDown", "Rallenta" },
                { "NormalSpeed", "Velocità normale" },
                { "DoubleSpeed", "Velocità x 2" },
                { "QuadSpeed", "Velocità x 4" },
                { "Options", "Menu" },
                { "QualityFastest", "Più veloce" },
                { "QualityGood", "Buona" },
                { "QualityFantastic", "Fantastica" },
                { "QualityRecommended", "Consigliata" },
                { "Apply", "Applica" },
                { "DeleteProgress", "Cancella i progressi di gioco" },
                { "Delete", "Conferma" },
                { "Cancel", "Cancella" },

                { "Tutorial1", "Completa i binari trascinando le rotaie da una casella verde." },
                { "Tutorial2", "La costruzione di binari su caselle occupate costa di più. Modifica il percorso retrocedendo sulle rotaie." },
                { "Tutorial3", "Crea bivi e deviatoi. Demolisci i binari superflui e gli oggetti sulla tua strada." },
                { "Tutorial4", "Puoi fermare il treno e invertire la marcia oppure ricominciare." },
                { "Tutorial5", "Porta i treni alle stazioni dello stesso colore." },
                { "Tutorial5CB", "Porta il treno alla stazione con la stessa lettera." },
                { "Tutorial6", "Prima arriva il treno a destinazione, \npiù denaro potrai guadagnare." },
                { "Tutorial7", "Le tasse vengono pagate automaticamente \nalla fine di ogni anno." },
                { "Tutorial8", "Il tuo obiettivo principale è di completare \nla missione senza andare in bancarotta." },
                { "Tutorial9", "Pagando un supplemento, puoi far partire prima un treno." },
                { "Tutorial10", "Treno in attesa.\nClicca per farlo partire." },
                { "Tutorial11", "Porta il treno alla città blu." },
                { "Tutorial12", "Porta il treno alla città rossa." },
                { "Tutorial13", "Porta il treno alla città gialla." },

                { "NotEnoughFunds", "Fondi insufficienti" },
                { "Bill", "Tasse annuali: {0}" },
                { "Loading", "Caricamento in corso" },
                { "Months", "Gen, Feb, Mar, Apr, Mag, Giu, Lug, Ago, Set, Ott, Nov, Dic" },
                { "UsageDisclaimer", "Versione {0}" }
            }
        },
        {
            Locales.Polish, new Dictionary<string, string> {
                { "STEAM_ID", "polish" },
                { "LocaleName", "Polski" },
                { "Language", "Język" },

                { "Victory", "Misja zakończona" },
                { "Defeat", "Misja nie powiodła się" },

                { "Briefing", "Cele misji" },

                { "Menu", "Menu" },
                { "Continue", "Kontynuuj" },
                { "Restart", "Uruchom ponownie" },
                { "Begin", "Start" },
                { "Finish", "Koniec" },
                { "Settings", "Ustawienia" },
                { "Quit", "Wyjdź" },

                { "Passed", "Sukces" },
                { "Failed", "Porażka" },

                { "DefeatLimiterZeroBalanceMessage", "Zbankrutowałeś/aś." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "Pociąg specjalny się wykoleił." },
                { "LevelBonusCollectMoney", "Zarób co najmniej {0}." },
                { "LevelBonusSpendMoney", "Wydaj co najmniej {0}." },
                { "LevelBonusNoCrashes", "Uniknij wypadków." },
                { "LevelBonusAdvancedTrains", "Wyślij co najmniej {0} dodatkowe/ych pociągi/ów." },
                { "LevelBonusAdvancedTrain", "Wyślij co najmniej 1 dodatkowy pociąg." },
                { "LevelBonusRailsPainted", "Wybuduj co najmniej {0} sekcji torów." },
                { "LevelBonusNoRailsRemoving", "Nie niszcz torów." },
                { "LevelBonusNoTrainControl", "Nie zatrzymuj pociągów." },
                { "LevelBonusNoWrongCities", "Nie pozwól, aby pociąg dojechał do niewłaściwej stacji." },
                { "LevelBonusDestroyObjects", "Zburz przedmioty o wartości {0} lub więcej." },
                { "LevelBonusDoNotDestroyObjects", "Zburz przedmioty o wartości nieprzekraczającej {0}." },

                { "TooltipControlButton", "Zmień tryb" },
                { "TooltipBuildButton", "Tryb budowy" },
                { "TooltipDestroyButton", "Tryb burzenia" },
                { "TooltipAddTrainButton", "Zaplanuj dodatkowy pociąg" },
                { "TooltipPauseButton", "Pauza" },
                { "TooltipResumeButton", "Wznów" },
                { "TooltipMenuButton", "Otwórz menu" },
                { "TooltipTimeSlider", "Prędkość gry" },
                { "TooltipExitButton", "Wyjdź do menu" },
                { "TooltipContinueButton", "Wznów grę" },
                { "TooltipRestartButton", "Uruchom ponownie poziom" },
                { "TooltipQuit", "Wyjdź" },
                { "TooltipClassic", "Tryb standardowy.\nWysyłaj pociągi, realizuj dodatkowe cele, uniknij bankructwa." },
                { "TooltipSandbox", "Tryb \"piaskownicy\" bez opłat i podatków.\nWybuduj wymarzoną kolej." },

                { "Classic", "Klasyczny" },
                { "Sandbox", "Piaskownica" },

                { "SoundSettings", "Ustawienia dźwięku" },
                { "Effects", "Efekty" },
                { "Music", "Muzyka" },
                { "VideoSettings", "Ustawienia obrazu" },
                { "Resolution", "Rozdzielczość" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Jakość" },
                { "ColorblindMode", "Tryb dla daltonistów" },
                { "Fullscreen", "Pełny ekran" },
                { "Controls", "Sterowanie" },
                { "InvertZoom", "Odwróć zoom" },
                { "ScrollSpeed", "Prędkość przewijania" },
                { "ControlMode", "Zmień tryb" },
                { "BuildMode", "Tryb budowy" },
                { "DemolitionMode", "Tryb burzenia" },
                { "AddTrain", "Zaplanuj dodatkowy pociąg." },
                { "Pause", "Pauza" },
                { "SpeedUp", "Szybciej" },
                { "SpeedDown", "Wolniej" },
                { "NormalSpeed", "Zwykła prędkość" },
                { "DoubleSpeed", "Prędkość x 2" },
                { "QuadSpeed", "Prędkość x 4" },
                { "Options", "Menu" },
                { "QualityFastest", "Szybka" },
                { "QualityGood", "Dobra" },
                { "QualityFantastic", "Fantastyczna" },
                { "QualityRecommended", "Zalecana" },
                { "Apply", "Zastosuj" },
                { "DeleteProgress", "Skasuj postęp gry" },
                { "Delete", "Potwierdź" },
                { "Cancel", "Anuluj" },

                { "Tutorial1", "Dokończ tor przedłużając zieloną sekcję." },
                { "Tutorial2", "Budowa torów na zajętych sekcjach jest droższa. Zmień przebieg torów przeciągając je z powrotem." },
                { "Tutorial3", "Twórz węzły i przełączniki. Burz niepotrzebne tory i przeszkody." },
                { "Tutorial4", "Możesz zatrzymać i cofnąć pociąg lub go ponownie wysłać w drogę." },
                { "Tutorial5", "Doprowadź pociągi do stacji w odpowiednim kolorze." },
                { "Tutorial5CB", "Doprowadź pociągi do stacji oznaczonej odpowiednia literą." },
                { "Tutorial6", "Im szybciej pociąg dociera do celu, \ntym więcej zarabiasz." },
                { "Tutorial7", "Podatki są automatycznie pobierane \npod koniec każdego roku." },
                { "Tutorial8", "Głównym celem jest zakończenie \nmisji nie bankrutując." },
                { "Tutorial9", "Za dodatkową opłatą można wysłać pociąg szybciej." },
                { "Tutorial10", "Pociąg gotowy do wyjazdu. \nKliknij, aby go wysłać." },
                { "Tutorial11", "Doprowadź pociąg do niebieskiego miasta." },
                { "Tutorial12", "Doprowadź pociąg do czerwonego miasta." },
                { "Tutorial13", "Doprowadź pociąg do żółtego miasta." },

                { "NotEnoughFunds", "Brak środków" },
                { "Bill", "Roczny podatek: {0}" },
                { "Loading", "Wczytywanie" },
                { "Months", "sty, lut, mar, kwi, maj, cze, lip, sie, wrz, paź, lis, gru" },
                { "UsageDisclaimer", "Wersja {0}" }
            }
        },
        {
            Locales.Spanish, new Dictionary<string, string> {
                { "STEAM_ID", "spanish" },
                { "LocaleName", "Español" },
                { "Language", "Idioma" },

                { "Victory", "Misión completada" },
                { "Defeat", "Misión fallida" },

                { "Briefing", "Objetivos de misión" },

                { "Menu", "Menú" },
                { "Continue", "Continuar" },
                { "Restart", "Reiniciar" },
                { "Begin", "Iniciar" },
                { "Finish", "Finalizar" },
                { "Settings", "Opciones" },
                { "Quit", "Salir" },

                { "Passed", "Completo" },
                { "Failed", "Fallado" },

                { "DefeatLimiterZeroBalanceMessage", "Estás en bancarrota." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "El tren especial ha tenido un accidente." },
                { "LevelBonusCollectMoney", "Gana al menos {0} ." },
                { "LevelBonusSpendMoney", "Gasta al menos {0} ." },
                { "LevelBonusNoCrashes", "Evita los accidentes." },
                { "LevelBonusAdvancedTrains", "Haz salir al menos {0} trenes adicionales." },
                { "LevelBonusAdvancedTrain", "Haz salir al menos un tren adicional." },
                { "LevelBonusRailsPainted", "Construye {0} o más fragmentos de vía." },
                { "LevelBonusNoRailsRemoving", "No destruyas ninguna vía." },
                { "LevelBonusNoTrainControl", "No detengas ningún tren." },
                { "LevelBonusNoWrongCities", "No dejes que ningún tren equivoque su destino." },
                { "LevelBonusDestroyObjects", "Destruye objetos por un total de {0} ." },
                { "LevelBonusDoNotDestroyObjects", "No destruyas objetos por un valor total mayor de {0} ." },

                { "TooltipControlButton", "Guardagujas" },
                { "TooltipBuildButton", "Construcción" },
                { "TooltipDestroyButton", "Demolición" },
                { "TooltipAddTrainButton", "Nuevo tren" },
                { "TooltipPauseButton", "Pausa" },
                { "TooltipResumeButton", "Continuar" },
                { "TooltipMenuButton", "Abrir menú" },
                { "TooltipTimeSlider", "Velocidad de juego" },
                { "TooltipExitButton", "Salir al menú" },
                { "TooltipContinueButton", "Seguir jugando" },
                { "TooltipRestartButton", "Reiniciar nivel" },
                { "TooltipQuit", "Salir" },
                { "TooltipClassic", "Modo estándar.\nHaz salir trenes, completa objetivos extra y evita la bancarrota." },
                { "TooltipSandbox", "Modo sandbox sin dinero ni impuestos.\nConstruye tu red ferroviaria soñada." },

                { "Classic", "Clásico" },
                { "Sandbox", "Sandbox" },

                { "SoundSettings", "Opciones de sonido" },
                { "Effects", "Efectos" },
                { "Music", "Música" },
                { "VideoSettings", "Efectos de vídeo" },
                { "Resolution", "Resolución" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Calidad" },
                { "ColorblindMode", "Modo para daltónicos" },
                { "Fullscreen", "Pantalla completa" },
                { "Controls", "Controles" },
                { "InvertZoom", "Zoom inverso" },
                { "ScrollSpeed", "Veloc. Scroll" },
                { "ControlMode", "Guardagujas" },
                { "BuildMode", "Construcción" },
                { "DemolitionMode", "Demolición" },
                { "AddTrain", "Nuevo tren" },
                { "Pause", "Pausa" },
                { "SpeedUp", "Acelerar" },
                { "SpeedDown", "Ralentizar" },
                { "NormalSpeed", "Velocidad normal" },
                { "DoubleSpeed", "Velocidad x 2" },
                { "QuadSpeed", "Velocidad x 4" },
                { "Options", "Menú" },
                { "QualityFastest", "Más rápida" },
                { "QualityGood", "Buena" },
                { "QualityFantastic", "Fantástica" },
                { "QualityRecommended", "Recomendada" },
                { "Apply", "Aplicar" },
                { "DeleteProgress", "Borrar el progreso en el juego" },
                { "Delete", "Confirmar" },
                { "Cancel", "Cancelar" },

                { "Tutorial1", "Completa la vía arrastrando desde una casilla verde." },
                { "Tutorial2", "Construir vías en casillas ocupadas sale más caro. Cambia la ruta arrastrando hacia atrás." },
                { "Tutorial3", "Crea uniones y agujas (cambios de dirección). Destruye vías redundantes y objetos en el camino." },
                { "Tutorial4", "Puedes parar un tren, cambiar su sentido o hacer que arranque de nuevo." },
                { "Tutorial5", "Dirige los trenes hacia las estaciones de su color." },
                { "Tutorial5CB", "Dirige los trenes hacia las estaciones de su misma letra." },
                { "Tutorial6", "Cuanto antes llegue un tren a la estación,\nmás dinero ganarás." },
                { "Tutorial7", "Los impuestos se pagan automáticamente\nal acabar cada año." },
                { "Tutorial8", "Tu objetivo principal es completar la\nmisión sin ir a la bancarrota." },
                { "Tutorial9", "Puedes pagar cierta cantidad para que\nun tren salga antes." },
                { "Tutorial10", "Tren en espera.\nHaz clic para que salga." },
                { "Tutorial11", "Lleva el tren a la ciudad azul." },
                { "Tutorial12", "Lleva el tren a la ciudad roja." },
                { "Tutorial13", "Lleva el tren a la ciudad amarilla." },

                { "NotEnoughFunds", "Fondos insuficientes." },
                { "Bill", "Impuestos anuales: {0}" },
                { "Loading", "Cargando" },
                { "Months", "Ene, Feb, Mar, Abr, May, Jun, Jul, Ago, Sep, Oct, Nov, Dic" },
                { "UsageDisclaimer", "Versión {0}" }
            }
        },
        {
            Locales.Czech, new Dictionary<string, string> {
                { "STEAM_ID", "czech" },
                { "LocaleName", "Čeština" },
                { "Language", "Jazyk" },

                { "Victory", "Úspěšná mise" },
                { "Defeat", "Neúspěšná mise" },

                { "Briefing", "Cíle mise" },

                { "Menu", "Menu" },
                { "Continue", "Pokračovat" },
                { "Restart", "Restart" },
                { "Begin", "Start" },
                { "Finish", "Cíl" },
                { "Settings", "Nastavení" },
                { "Quit", "Ukončit" },

                { "Passed", "Úspěch" },
                { "Failed", "Neúspěch" },

                { "DefeatLimiterZeroBalanceMessage", "Zbankrotoval jsi." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "Zvláštní vlak vykolejil." },
                { "LevelBonusCollectMoney", "Vydělej minimálně {0}." },
                { "LevelBonusSpendMoney", "Utrať minimálně {0}." },
                { "LevelBonusNoCrashes", "Vyhni se železničním neštěstím." },
                { "LevelBonusAdvancedTrains", "Nasaď posilové vlaky, minimálně {0}." },
                { "LevelBonusAdvancedTrain", "Nasaď minimálně 1 posilový vlak." },
                { "LevelBonusRailsPainted", "Nakup další úseky, minimálně {0}." },
                { "LevelBonusNoRailsRemoving", "Neznič koleje." },
                { "LevelBonusNoTrainControl", "Nezastavuj vlaky." },
                { "LevelBonusNoWrongCities", "Nedovol žádnému vlaku vjet do špatné stanice." },
                { "LevelBonusDestroyObjects", "Znič objekty v celkové hodnotě minimálně {0}." },
                { "LevelBonusDoNotDestroyObjects", "Nedopusť zničení objektů v celkové hodnotě minimálně {0} ." },

                { "TooltipControlButton", "Přepnout modus" },
                { "TooltipBuildButton", "Stavební modus" },
                { "TooltipDestroyButton", "Demoliční modus" },
                { "TooltipAddTrainButton", "Vypravit posilový vlak." },
                { "TooltipPauseButton", "Pauza" },
                { "TooltipResumeButton", "Pokračovat" },
                { "TooltipMenuButton", "Otevřít menu" },
                { "TooltipTimeSlider", "Tempo hry" },
                { "TooltipExitButton", "Zpět do menu" },
                { "TooltipContinueButton", "Pokračovat ve hře" },
                { "TooltipRestartButton", "Restartovat level" },
                { "TooltipQuit", "Ukončit" },
                { "TooltipClassic", "Standardní herní modus. \nVypravuj vlaky, dosahuj extra cílů, vyhni se bankrotu." },
                { "TooltipSandbox", "Modus Volná hra, bez peněz či poplatků. \nPostav si svou železnici snů." },

                { "Classic", "Klasicky" },
                { "Sandbox", "Volná hra" },

                { "SoundSettings", "Nastavení zvuku" },
                { "Effects", "Efekty" },
                { "Music", "Hudba" },
                { "VideoSettings", "Nastavení grafiky" },
                { "Resolution", "Rozlišení" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Kvalita" },
                { "ColorblindMode", "Modus pro barvoslepé" },
                { "Fullscreen", "Plná obrazovka" },
                { "Controls", "Ovládání" },
                { "InvertZoom", "Obrátit zoom" },
                { "ScrollSpeed", "Scrollovací rychlost" },
                { "ControlMode", "Přepnout modus" },
                { "BuildMode", "Modus budování" },
                { "DemolitionMode", "Modus ničení" },
                { "AddTrain", "Vyprav posilový vlak." },
                { "Pause", "Pauza" },
                { "SpeedUp", "Zvýšit" },
                { "SpeedDown", "Zpomalit" },
                { "NormalSpeed", "Normální tempo" },
                { "DoubleSpeed", "Dvojnásobná rychlost" },
                { "QuadSpeed", "Čtyřnásobná rychlost" },
                { "Options", "Menu" },
                { "QualityFastest", "Nejrychlejší" },
                { "QualityGood", "Dobrá" },
                { "QualityFantastic", "Fantastická" },
                { "QualityRecommended", "Doporučená" },
                { "Apply", "Použít" },
                { "DeleteProgress", "Smazat vše dosažené ve hře" },
                { "Delete", "Potvrdit" },
                { "Cancel", "Zrušit" },

                { "Tutorial1", "Dokonči dráhu položením kolejí ze zeleného pole." },
                { "Tutorial2", "Pokládání kolejí na již obsazených polích je drahé. Stáhni koleje zpátky a změň trasu." },
                { "Tutorial3", "Umísti křižovatky a vyhýbky. Znič nadbytečné koleje a objekty stojící v cestě." },
                { "Tutorial4", "Můžeš vlak zastavit a obrátit ho, nebo ho znovu rozjet." },
                { "Tutorial5", "Pošli vlaky do stanic příslušných barev." },
                { "Tutorial5CB", "Pošli vlak do stanice příslušné barvy." },
                { "Tutorial6", "Čím dříve se vlak dostane do cíle, \ntím víc peněz vyděláš." },
                { "Tutorial7", "Daně se platí \nautomaticky na konci roku." },
                { "Tutorial8", "Hlavním cílem je dokončit \nmisi bez zbankrotování." },
                { "Tutorial9", "Za poplatek můžeš vypravit vlak dřív." },
                { "Tutorial10", "Vlak čeká. \nKliknutím vypravit." },
                { "Tutorial11", "Pošli vlak do modrého města." },
                { "Tutorial12", "Pošli vlak červeného města." },
                { "Tutorial13", "Pošli vlak do žlutého města." },

                { "NotEnoughFunds", "Nedostatek peněz" },
                { "Bill", "Roční daň: {0}" },
                { "Loading", "Načítání …" },
                { "Months", "led, úno, bře, dub, kvě, čvn, čvc, srp, zář, říj, lis, pro" },
                { "UsageDisclaimer", "Verze {0}" }
            }
        },
        {
            Locales.Portuguese, new Dictionary<string, string> {
                { "STEAM_ID", "brazilian" },
                { "LocaleName", "Português brasileiro" },
                { "Language", "Língua" },

                { "Victory", "Missão cumprida" },
                { "Defeat", "Missão fracassada" },

                { "Briefing", "Objetivos da missão" },

                { "Menu", "Menu" },
                { "Continue", "Continuar" },
                { "Restart", "Reiniciar" },
                { "Begin", "Iniciar" },
                { "Finish", "Finalizar" },
                { "Settings", "Configurações" },
                { "Quit", "Sair" },

                { "Passed", "Conquistas" },
                { "Failed", "Fracassos" },

                { "DefeatLimiterZeroBalanceMessage", "Você foi à falência." },
                { "DefeatLimiterSpecialTrainCrashedMessage", "O trem especial bateu." },
                { "LevelBonusCollectMoney", "Ganhe pelo menos  {0}." },
                { "LevelBonusSpendMoney", "Gaste pelo menos  {0}." },
                { "LevelBonusNoCrashes", "Evite os acidentes de trem." },
                { "LevelBonusAdvancedTrains", "Coloque em circulação pelo menos mais {0} trens." },
                { "LevelBonusAdvancedTrain", "Coloque em circulação pelo menos mais um trem." },
                { "LevelBonusRailsPainted", "Construa {0} ou mais trilhos." },
                { "LevelBonusNoRailsRemoving", "Não destrua as vias." },
                { "LevelBonusNoTrainControl", "Não pare os trens." },
                { "LevelBonusNoWrongCities", "Não deixe um trem chegar à estação errada." },
                { "LevelBonusDestroyObjects", "Destrua um total de objetos que some pelo menos {0}." },
                { "LevelBonusDoNotDestroyObjects", "Não destrua objetos que somem um total de mais de {0}." },

                { "TooltipControlButton", "Modo Interruptor" },
                { "TooltipBuildButton", "Modo Construtor" },
                { "TooltipDestroyButton", "Modo Demolidor" },
                { "TooltipAddTrainButton", "Agendar novo trem" },
                { "TooltipPauseButton", "Pausa" },
                { "TooltipResumeButton", "Continuar" },
                { "TooltipMenuButton", "Abrir menu" },
                { "TooltipTimeSlider", "Velocidade do jogo" },
                { "TooltipExitButton", "Sair para o menu" },
                { "TooltipContinueButton", "Continuar jogando" },
                { "TooltipRestartButton", "Reiniciar nível" },
                { "TooltipQuit", "Sair" },
                { "TooltipClassic", "Modo Convencional.\nEnvie trens, complete objetivos extras e evite a falência." },
                { "TooltipSandbox", "Modo Livre, sem dinheiro ou taxas envolvidas.\nConstrua a ferrovia dos seus sonhos." },

                { "Classic", "Clássico" },
                { "Sandbox", "Livre" },

                { "SoundSettings", "Configurações de som" },
                { "Effects", "Efeitos" },
                { "Music", "Música" },
                { "VideoSettings", "Configurações de vídeo" },
                { "Resolution", "Resolução" },
                { "ResolutionPattern", "{0} x {1}" },
                { "Quality", "Qualidade" },
                { "ColorblindMode", "Modo daltônico" },
                { "Fullscreen", "Tela cheia" },
                { "Controls", "Controles" },
                { "InvertZoom", "Inverter zoom" },
                { "ScrollSpeed", "Velocidade de rolagem" },
                { "ControlMode", "Modo Interruptor" },
                { "BuildMode", "Modo Construtor" },
                { "DemolitionMode", "Modo de Demolidor" },
                { "AddTrain", "Agendar novo trem." },
                { "Pause", "Pausa" },
                { "SpeedUp", "Acelerar" },
                { "SpeedDown", "Desacelerar" },
                { "NormalSpeed", "Velocidade normal" },
                { "DoubleSpeed", "Velocidade x2" },
                { "QuadSpeed", "Velocidade x4" },
                { "Options", "Menu" },
                { "QualityFastest", "Mais rápida" },
                { "QualityGood", "Boa" },
                { "QualityFantastic", "Fantástica" },
                { "QualityRecommended", "Recomendada" },
                { "Apply", "Aplicar" },
                { "DeleteProgress", "Limpar progresso de jogo" },
                { "Delete", "Confirmar" },
                { "Cancel", "Cancelar" },

                { "Tutorial1", "Conclua a via arrastando trilhos a partir do campo verde." },
                { "Tutorial2", "A construção de vias em blocos ocupados custa mais caro. Mude a rota arrastando os trilhos de volta" },
                { "Tutorial3", "Crie ramificações e interruptores. Destrua os trilhos repetidos e os objetos no seu caminho." },
                { "Tutorial4", "Você pode parar um trem, inverter o seu sentido ou enviá-lo de novo." },
                { "Tutorial5", "Dirija os trens até as estações com a mesma cor." },
                { "Tutorial5CB", "Dirija os trens até as estações com a mesma letra." },
                { "Tutorial6", "Quanto mais rápido os trens chegam ao destino, \nmais dinheiro você ganha." },
                { "Tutorial7", "No final de cada ano, \nos impostos são pagos automaticamente."},
                { "Tutorial8", "Seu objetivo principal é concluir \na missão sem ir à falência." },
                { "Tutorial9", "Pagando uma taxa, você pode enviar um trem antes da hora." },
                { "Tutorial10", "Trem em espera. \nClique para enviar" },
                { "Tutorial11", "Leve o trem à cidade azul." },
                { "Tutorial12", "Leve o trem à cidade vermelha." },
                { "Tutorial13", "Leve o trem à cidade amarela." },

                { "NotEnoughFunds", "Fundos insuficientes" },
                { "Bill", "Imposto anual: {0}" },
                { "Loading", "Carregando" },
                { "Months", "jan, fev, mar, abr, mai, jun, jul, ago, set, out, nov, dec" },
                { "UsageDisclaimer", "Versão {0}" }
            }
        }
    };

    /// <summary>
    /// Returns the lowercase language identifier stored under STEAM_ID for the current language,
    /// for example "english" for English; for Portuguese it is "brazilian", so code that maps
    /// identifiers back to Locales cannot rely on enum names.
    /// </summary>
    public static string STEAM_ID {
        get {
            // Looks up the outer table first and then the key, so an unknown Current fails on the
            // first index and a missing key fails on the second, both with KeyNotFoundException.
            return translation[Current]["STEAM_ID"];
        }
    }

    /// <summary>
    /// Gives the language's name written in that language, for example "Deutsch" when Current is
    /// German; because it follows Current, it yields only the selected language's own name, not the
    /// names of the others.
    /// </summary>
    public static string LocaleName {
        get {
            return translation[Current]["LocaleName"];
        }
    }

    /// <summary>
    /// Label for the language setting, already in the selected language; with Current set to
    /// Spanish it returns "Idioma".
    /// </summary>
    public static string Language {
        get {
            return translation[Current]["Language"];
        }
    }

    /// <summary>
    /// Result heading on success; English yields "Mission accomplished", while the Russian table
    /// reads "Победа!", so its length and punctuation vary by language.
    /// </summary>
    public static string Victory {
        get {
            return translation[Current]["Victory"];
        }
    }

    /// <summary>
    /// Result heading on failure, paired with Victory; with Current set to Czech it returns
    /// "Neúspěšná mise".
    /// </summary>
    public static string Defeat {
        get {
            return translation[Current]["Defeat"];
        }
    }

    /// <summary>
    /// Heading over the list of level goals; English "Mission Objectives", Italian "Obiettivi della
    /// missione".
    /// </summary>
    public static string Briefing {
        get {
            return translation[Current]["Briefing"];
        }
    }

    /// <summary>
    /// Menu label; in every table here it holds the same text as the Options key, but the two keys
    /// are separate, so one can change without the other.
    /// </summary>
    public static string Menu {
        get {
            return translation[Current]["Menu"];
        }
    }

    /// <summary>
    /// Label to resume play; in English it is "Continue", the same as the TooltipResumeButton text
    /// in Spanish ("Continuar"), so the keys are not interchangeable across languages.
    /// </summary>
    public static string Continue {
        get {
            return translation[Current]["Continue"];
        }
    }

    /// <summary>
    /// Restart label; with Current set to Polish it returns "Uruchom ponownie", noticeably longer
    /// than the English "Restart", so layouts must allow room.
    /// </summary>
    public static string Restart {
        get {
            return translation[Current]["Restart"];
        }
    }

    /// <summary>
    /// Start label; the key name differs from the English text "Start", so search the tables by
    /// key, not by displayed wording.
    /// </summary>
    public static string Begin {
        get {
            return translation[Current]["Begin"];
        }
    }

    /// <summary>
    /// Finish label; English "Finish", French "Terminer", Czech "Cíl".
    /// </summary>
    public static string Finish {
        get {
            return translation[Current]["Finish"];
        }
    }

    /// <summary>
    /// Settings heading; Spanish "Opciones", Portuguese "Configurações".
    /// </summary>
    public static string Settings {
        get {
            return translation[Current]["Settings"];
        }
    }

    /// <summary>
    /// Quit label; TooltipQuit holds the same wording in English, but the two are read through
    /// separate keys.
    /// </summary>
    public static string Quit {
        get {
            return translation[Current]["Quit"];
        }
    }

    /// <summary>
    /// Status word for a goal that was met; English "Achieved", Portuguese "Conquistas".
    /// </summary>
    public static string Passed {
        get {
            return translation[Current]["Passed"];
        }
    }

    /// <summary>
    /// Status word for a goal that was missed, the counterpart of Passed; English "Failed", German
    /// "Verpasst".
    /// </summary>
    public static string Failed {
        get {
            return translation[Current]["Failed"];
        }
    }

    /// <summary>
    /// Defeat reason shown when the balance runs out; the French entry uses an escaped no-break
    /// space so "!" stays on the same line as the word before it.
    /// </summary>
    public static string DefeatLimiterZeroBalanceMessage {
        get {
            return translation[Current]["DefeatLimiterZeroBalanceMessage"];
        }
    }

    /// <summary>
    /// Defeat reason text for the special train's crash; English "The special train crashed."
    /// </summary>
    public static string DefeatLimiterSpecialTrainCrashedMessage {
        get {
            return translation[Current]["DefeatLimiterSpecialTrainCrashedMessage"];
        }
    }

    /// <summary>
    /// Goal text with one {0} placeholder for the amount, returned unfilled; with English,
    /// string.Format(LevelBonusCollectMoney, 500) gives "Earn at least 500.".
    /// </summary>
    public static string LevelBonusCollectMoney {
        get {
            return translation[Current]["LevelBonusCollectMoney"];
        }
    }

    /// <summary>
    /// Goal text with one {0} placeholder for the amount to spend; with Italian, formatting with
    /// 300 gives "Spendi almeno 300.".
    /// </summary>
    public static string LevelBonusSpendMoney {
        get {
            return translation[Current]["LevelBonusSpendMoney"];
        }
    }

    /// <summary>
    /// Fixed goal text with no placeholder; English "Avoid train crashes."
    /// </summary>
    public static string LevelBonusNoCrashes {
        get {
            return translation[Current]["LevelBonusNoCrashes"];
        }
    }

    /// <summary>
    /// Plural form with one {0} placeholder for the count; with English and 3 it formats to
    /// "Dispatch at least 3 additional trains.".
    /// </summary>
    public static string LevelBonusAdvancedTrains {
        get {
            return translation[Current]["LevelBonusAdvancedTrains"];
        }
    }

    /// <summary>
    /// Singular partner of LevelBonusAdvancedTrains with the count written into the text and no
    /// placeholder, so formatting it with any argument leaves it unchanged, as string.Format
    /// ignores unused arguments.
    /// </summary>
    public static string LevelBonusAdvancedTrain {
        get {
            return translation[Current]["LevelBonusAdvancedTrain"];
        }
    }

    /// <summary>
    /// Goal text with one {0} placeholder for a number of track pieces; with English and 20 it
    /// formats to "Build 20 or more track tiles.".
    /// </summary>
    public static string LevelBonusRailsPainted {
        get {
            return translation[Current]["LevelBonusRailsPainted"];
        }
    }

    /// <summary>
    /// Fixed goal text with no placeholder; English "Do not destroy tracks."
    /// </summary>
    public static string LevelBonusNoRailsRemoving {
        get {
            return translation[Current]["LevelBonusNoRailsRemoving"];
        }
    }

    /// <summary>
    /// Fixed goal text with no placeholder; English "Do not stop trains."
    /// </summary>
    public static string LevelBonusNoTrainControl {
        get {
            return translation[Current]["LevelBonusNoTrainControl"];
        }
    }

    /// <summary>
    /// Fixed goal text with no placeholder; English "Do not allow a train to arrive at the wrong
    /// station."
    /// </summary>
    public static string LevelBonusNoWrongCities {
        get {
            return translation[Current]["LevelBonusNoWrongCities"];
        }
    }

    /// <summary>
    /// Goal text with one {0} placeholder for a total worth; with English and 1000 it formats to
    /// "Destroy objects with total worth at least 1000.".
    /// </summary>
    public static string LevelBonusDestroyObjects {
        get {
            return translation[Current]["LevelBonusDestroyObjects"];
        }
    }

    /// <summary>
    /// Goal text with one {0} placeholder for a worth limit, the opposite of
    /// LevelBonusDestroyObjects; with English and 200 it formats to "Do not destroy objects with
    /// total worth over 200.".
    /// </summary>
    public static string LevelBonusDoNotDestroyObjects {
        get {
            return translation[Current]["LevelBonusDoNotDestroyObjects"];
        }
    }

    /// <summary>
    /// Tooltip for the control-mode button; in every table here it matches ControlMode, but it is
    /// kept under its own key.
    /// </summary>
    public static string TooltipControlButton {
        get {
            return translation[Current]["TooltipControlButton"];
        }
    }

    /// <summary>
    /// Tooltip for the build-mode button; it equals BuildMode in English but not in Czech
    /// ("Stavební modus" against "Modus budování"), so the two keys cannot be merged without
    /// changing text.
    /// </summary>
    public static string TooltipBuildButton {
        get {
            return translation[Current]["TooltipBuildButton"];
        }
    }

    /// <summary>
    /// Tooltip for the demolish button; English "Demolish mode", the same text as DemolitionMode in
    /// that language.
    /// </summary>
    public static string TooltipDestroyButton {
        get {
            return translation[Current]["TooltipDestroyButton"];
        }
    }

    /// <summary>
    /// Tooltip for adding a train; German ends it with a full stop ("Weiteren Zug einsetzen.")
    /// while English does not, so callers should not append punctuation.
    /// </summary>
    public static string TooltipAddTrainButton {
        get {
            return translation[Current]["TooltipAddTrainButton"];
        }
    }

    /// <summary>
    /// Tooltip shown for pausing; English "Pause", the same text as the Pause key in most tables.
    /// </summary>
    public static string TooltipPauseButton {
        get {
            return translation[Current]["TooltipPauseButton"];
        }
    }

    /// <summary>
    /// Tooltip for resuming after a pause; English "Resume", Polish "Wznów".
    /// </summary>
    public static string TooltipResumeButton {
        get {
            return translation[Current]["TooltipResumeButton"];
        }
    }

    /// <summary>
    /// Tooltip for the button that opens the menu; English "Open menu".
    /// </summary>
    public static string TooltipMenuButton {
        get {
            return translation[Current]["TooltipMenuButton"];
        }
    }

    /// <summary>
    /// Tooltip for the speed slider; English "Game speed", French "Vitesse du jeu".
    /// </summary>
    public static string TooltipTimeSlider {
        get {
            return translation[Current]["TooltipTimeSlider"];
        }
    }

    /// <summary>
    /// Tooltip for leaving to the menu; English "Exit to menu", Czech "Zpět do menu".
    /// </summary>
    public static string TooltipExitButton {
        get {
            return translation[Current]["TooltipExitButton"];
        }
    }

    /// <summary>
    /// Tooltip for continuing play; English "Continue playing", while Russian reuses its plain
    /// "Продолжить".
    /// </summary>
    public static string TooltipContinueButton {
        get {
            return translation[Current]["TooltipContinueButton"];
        }
    }

    /// <summary>
    /// Tooltip for restarting the level; English "Restart level".
    /// </summary>
    public static string TooltipRestartButton {
        get {
            return translation[Current]["TooltipRestartButton"];
        }
    }

    /// <summary>
    /// Tooltip for quitting; same wording as Quit in English, read through its own key.
    /// </summary>
    public static string TooltipQuit {
        get {
            return translation[Current]["TooltipQuit"];
        }
    }

    /// <summary>
    /// Tooltip for the Classic mode whose text contains "\n" in every table, so it shows two lines:
    /// the first names the mode, the second sums up its play.
    /// </summary>
    public static string TooltipClassic {
        get {
            return translation[Current]["TooltipClassic"];
        }
    }

    /// <summary>
    /// Tooltip for the Sandbox mode, also split by "\n" into two lines in every table; the Polish
    /// text includes escaped double quotes around "piaskownicy".
    /// </summary>
    public static string TooltipSandbox {
        get {
            return translation[Current]["TooltipSandbox"];
        }
    }

    /// <summary>
    /// Name of the standard mode; English "Classic", German "Klassisch".
    /// </summary>
    public static string Classic {
        get {
            return translation[Current]["Classic"];
        }
    }

    /// <summary>
    /// Name of the free mode; English, Italian and Spanish keep "Sandbox", while German uses
    /// "Freies Spiel" and Portuguese "Livre".
    /// </summary>
    public static string Sandbox {
        get {
            return translation[Current]["Sandbox"];
        }
    }

    /// <summary>
    /// Heading of the sound section; English "Sound Settings".
    /// </summary>
    public static string SoundSettings {
        get {
            return translation[Current]["SoundSettings"];
        }
    }

    /// <summary>
    /// Label for the effects volume; English "Effects".
    /// </summary>
    public static string Effects {
        get {
            return translation[Current]["Effects"];
        }
    }

    /// <summary>
    /// Label for the music volume; English "Music", German "Musik".
    /// </summary>
    public static string Music {
        get {
            return translation[Current]["Music"];
        }
    }

    /// <summary>
    /// Heading of the video section; English "Video Settings".
    /// </summary>
    public static string VideoSettings {
        get {
            return translation[Current]["VideoSettings"];
        }
    }

    /// <summary>
    /// Label for the screen resolution choice; English "Resolution".
    /// </summary>
    public static string Resolution {
        get {
            return translation[Current]["Resolution"];
        }
    }

    /// <summary>
    /// Format with two placeholders, {0} and {1}, the same "{0} x {1}" in every table; formatting
    /// with 1920 and 1080 gives "1920 x 1080".
    /// </summary>
    public static string ResolutionPattern {
        get {
            return translation[Current]["ResolutionPattern"];
        }
    }

    /// <summary>
    /// Label for the quality choice, whose options come from the Quality* keys below; English
    /// "Quality".
    /// </summary>
    public static string Quality {
        get {
            return translation[Current]["Quality"];
        }
    }

    /// <summary>
    /// Label for the colorblind toggle; English "Colorblind mode".
    /// </summary>
    public static string ColorblindMode {
        get {
            return translation[Current]["ColorblindMode"];
        }
    }

    /// <summary>
    /// Label for the fullscreen toggle; English "Fullscreen".
    /// </summary>
    public static string Fullscreen {
        get {
            return translation[Current]["Fullscreen"];
        }
    }

    /// <summary>
    /// Heading of the controls section; English "Controls".
    /// </summary>
    public static string Controls {
        get {
            return translation[Current]["Controls"];
        }
    }

    /// <summary>
    /// Label for the zoom-inversion toggle; the Russian text speaks of inverting the mouse wheel
    /// rather than zoom.
    /// </summary>
    public static string InvertZoom {
        get {
            return translation[Current]["InvertZoom"];
        }
    }

    /// <summary>
    /// Label for scroll speed; the Spanish entry is shortened to "Veloc. Scroll".
    /// </summary>
    public static string ScrollSpeed {
        get {
            return translation[Current]["ScrollSpeed"];
        }
    }

    /// <summary>
    /// Label for the control mode in the controls list; it holds the same text as
    /// TooltipControlButton in every table here.
    /// </summary>
    public static string ControlMode {
        get {
            return translation[Current]["ControlMode"];
        }
    }

    /// <summary>
    /// Label for the build mode in the controls list; English "Build mode".
    /// </summary>
    public static string BuildMode {
        get {
            return translation[Current]["BuildMode"];
        }
    }

    /// <summary>
    /// Label for the demolish mode in the controls list; English "Demolish mode", Czech "Modus
    /// ničení".
    /// </summary>
    public static string DemolitionMode {
        get {
            return translation[Current]["DemolitionMode"];
        }
    }

    /// <summary>
    /// Label for adding a train; some tables end it with a full stop (Italian, Polish, Czech,
    /// Portuguese) and others do not.
    /// </summary>
    public static string AddTrain {
        get {
            return translation[Current]["AddTrain"];
        }
    }

    /// <summary>
    /// Label for pausing in the controls list; English "Pause", Russian "Пауза".
    /// </summary>
    public static string Pause {
        get {
            return translation[Current]["Pause"];
        }
    }

    /// <summary>
    /// Label for raising game speed; English "Speed Up", German just "Erhöhen".
    /// </summary>
    public static string SpeedUp {
        get {
            return translation[Current]["SpeedUp"];
        }
    }

    /// <summary>
    /// Label for lowering game speed, the partner of SpeedUp; English "Slow Down".
    /// </summary>
    public static string SpeedDown {
        get {
            return translation[Current]["SpeedDown"];
        }
    }

    /// <summary>
    /// Label for normal game speed; English "Normal Speed".
    /// </summary>
    public static string NormalSpeed {
        get {
            return translation[Current]["NormalSpeed"];
        }
    }

    /// <summary>
    /// Label for double speed; several tables write it as a multiplier, for example Italian
    /// "Velocità x 2".
    /// </summary>
    public static string DoubleSpeed {
        get {
            return translation[Current]["DoubleSpeed"];
        }
    }

    /// <summary>
    /// Label for quadruple speed; English "Quadruple speed", German "4x Tempo".
    /// </summary>
    public static string QuadSpeed {
        get {
            return translation[Current]["QuadSpeed"];
        }
    }

    /// <summary>
    /// In every table here it holds the same text as Menu (English "Menu"), even though the key
    /// name differs.
    /// </summary>
    public static string Options {
        get {
            return translation[Current]["Options"];
        }
    }

    /// <summary>
    /// Name of the fastest quality level; English "Fastest", French "Plus rapide".
    /// </summary>
    public static string QualityFastest {
        get {
            return translation[Current]["QualityFastest"];
        }
    }

    /// <summary>
    /// Name of the middle quality level; English "Good".
    /// </summary>
    public static string QualityGood {
        get {
            return translation[Current]["QualityGood"];
        }
    }

    /// <summary>
    /// Name of the highest quality level; English "Fantastic".
    /// </summary>
    public static string QualityFantastic {
        get {
            return translation[Current]["QualityFantastic"];
        }
    }

    /// <summary>
    /// Name of the recommended quality choice; English "Recommended", Polish "Zalecana".
    /// </summary>
    public static string QualityRecommended {
        get {
            return translation[Current]["QualityRecommended"];
        }
    }

    /// <summary>
    /// Label for applying changed settings; English "Apply".
    /// </summary>
    public static string Apply {
        get {
            return translation[Current]["Apply"];
        }
    }

    /// <summary>
    /// Label for clearing saved progress; English "Clear game progress".
    /// </summary>
    public static string DeleteProgress {
        get {
            return translation[Current]["DeleteProgress"];
        }
    }

    /// <summary>
    /// Confirm label for the delete prompt; most tables, English included, say "Confirm" rather
    /// than "Delete", while Russian uses "Удалить".
    /// </summary>
    public static string Delete {
        get {
            return translation[Current]["Delete"];
        }
    }

    /// <summary>
    /// Cancel label for the delete prompt; English "Cancel".
    /// </summary>
    public static string Cancel {
        get {
            return translation[Current]["Cancel"];
        }
    }

    /// <summary>
    /// First tutorial hint; English "Complete the track by dragging tracks from a green tile.".
    /// </summary>
    public static string Tutorial1 {
        get {
            return translation[Current]["Tutorial1"];
        }
    }

    /// <summary>
    /// Tutorial hint on build cost and rerouting; the English text has no final full stop, unlike
    /// most hints.
    /// </summary>
    public static string Tutorial2 {
        get {
            return translation[Current]["Tutorial2"];
        }
    }

    /// <summary>
    /// Tutorial hint on junctions, switches and demolition; English opens with "Create junctions
    /// and switches.".
    /// </summary>
    public static string Tutorial3 {
        get {
            return translation[Current]["Tutorial3"];
        }
    }

    /// <summary>
    /// Tutorial hint on stopping, reversing and restarting a train.
    /// </summary>
    public static string Tutorial4 {
        get {
            return translation[Current]["Tutorial4"];
        }
    }

    /// <summary>
    /// Tutorial hint asking to match trains to stations by color; Tutorial5CB holds the
    /// letter-based wording instead, and the caller picks which one to read.
    /// </summary>
    public static string Tutorial5 {
        get {
            return translation[Current]["Tutorial5"];
        }
    }

    /// <summary>
    /// Alternative to Tutorial5 whose English text matches stations by letter instead of color;
    /// this key is separate, so both texts must be kept in each table.
    /// </summary>
    public static string Tutorial5CB {
        get {
            return translation[Current]["Tutorial5CB"];
        }
    }

    /// <summary>
    /// Tutorial hint on faster arrival paying more; English contains "\n" and Russian does not, so
    /// line breaks differ per language and layouts cannot count on them.
    /// </summary>
    public static string Tutorial6 {
        get {
            return translation[Current]["Tutorial6"];
        }
    }

    /// <summary>
    /// Tutorial hint on yearly taxes; English breaks it with "\n" after "paid".
    /// </summary>
    public static string Tutorial7 {
        get {
            return translation[Current]["Tutorial7"];
        }
    }

    /// <summary>
    /// Tutorial hint stating the main goal; English "Your primary objective is to complete \nthe
    /// mission without going bankrupt.".
    /// </summary>
    public static string Tutorial8 {
        get {
            return translation[Current]["Tutorial8"];
        }
    }

    /// <summary>
    /// Tutorial hint on paying to send a train early; Spanish splits it across two lines with "\n",
    /// English does not.
    /// </summary>
    public static string Tutorial9 {
        get {
            return translation[Current]["Tutorial9"];
        }
    }

    /// <summary>
    /// Tutorial hint for a waiting train; in English "\n" separates the status from "Click to
    /// dispatch.".
    /// </summary>
    public static string Tutorial10 {
        get {
            return translation[Current]["Tutorial10"];
        }
    }

    /// <summary>
    /// Tutorial hint naming the blue town as destination; Tutorial12 and Tutorial13 repeat it for
    /// red and yellow.
    /// </summary>
    public static string Tutorial11 {
        get {
            return translation[Current]["Tutorial11"];
        }
    }

    /// <summary>
    /// Tutorial hint naming the red town as destination; English "Get the train to the red town.".
    /// </summary>
    public static string Tutorial12 {
        get {
            return translation[Current]["Tutorial12"];
        }
    }

    /// <summary>
    /// Tutorial hint naming the yellow town as destination; English "Get the train to the yellow
    /// town.".
    /// </summary>
    public static string Tutorial13 {
        get {
            return translation[Current]["Tutorial13"];
        }
    }

    /// <summary>
    /// Message for a purchase the balance cannot cover; English "Insufficient funds", Spanish adds
    /// a full stop.
    /// </summary>
    public static string NotEnoughFunds {
        get {
            return translation[Current]["NotEnoughFunds"];
        }
    }

    /// <summary>
    /// Tax notice with one {0} placeholder; English formats 250 to "Annual tax: 250", but the
    /// German entry spreads the label, the value and a row of tildes over separate lines ending in
    /// "\n", so callers cannot assume one line.
    /// </summary>
    public static string Bill {
        get {
            return translation[Current]["Bill"];
        }
    }

    /// <summary>
    /// Loading label; some tables add an ellipsis ("Laden ...", "Chargement...") and English does
    /// not, so callers should not append dots.
    /// </summary>
    public static string Loading {
        get {
            return translation[Current]["Loading"];
        }
    }

    /// <summary>
    /// Returns all twelve month abbreviations as one comma-and-space separated string, January
    /// first; splitting on ", " yields the twelve names, so index 0 is January and 11 is December
    /// in every table here.
    /// </summary>
    public static string Months {
        get {
            return translation[Current]["Months"];
        }
    }

    /// <summary>
    /// Version line with one {0} placeholder; with English, formatting with "1.2" gives "Version
    /// 1.2".
    /// </summary>
    public static string UsageDisclaimer {
        get {
            return translation[Current]["UsageDisclaimer"];
        }
    }
}
