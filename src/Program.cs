/*
 * Starts the application from the command line. It chooses the interface language, requires at
 * least eleven arguments and lets Engine3D handle a preferences request named by the first
 * argument. It then asks DBEngine for a family id built from arguments one to ten, and the first
 * argument picks the action that receives the language argument, the article argument and that id.
 */
using System;
using System.Windows.Forms;


namespace Easy3D {
    static class Program {
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Engine3D rgEngine3D = new Engine3D();
            DBEngine rgDB = new DBEngine();
            string sIdFam = "";

            // Italian is always loaded first, and only "en" in the second argument switches to
            // English. Any other value keeps Italian, and because this runs before the count
            // check, the missing-parameters warning is already localized.
            LanguageEngine.bInizializzaLingua("it");
            if ((args.Length > 1) && args[1].Equals("en")) {
                LanguageEngine.bInizializzaLingua(args[1]);
            }

            // Mancano dei parametri
            if (args.Length < 11) {
                // args[10] is the last argument read, hence the minimum of eleven.
                MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.parametriMancanti:testo"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // E' il primo parametro...
            if (rgEngine3D.CaricaPreferenze(args[0])) {
                // A true result ends the program before any database lookup or action.
                return;
            }

            // Chiamata a getMIDENT:
            sIdFam = rgDB.sGetIdFamFromCodArt(
                                              args[2],
                                              args[3],
                                              args[4],
                                              args[5],
                                              args[6],
                                              args[7],
                                              args[8],
                                              args[9],
                                              args[10],
                                              args[1]
                                             );

            switch(args[0]) {
                // Mode "P" still runs the lookup above but then does nothing more.
                case "P":   // Visualizzazione 3D base: uso del primo parametro
                    break;
                case "A":   // Visualizzazione 3D avanzata
                    rgEngine3D.Visualizza3D(args[1], args[2], sIdFam);
                    break;
                case "E":    // Invio Email articoli TO
                    rgEngine3D.RiceviEmail3D(args[1], args[2], sIdFam);
                    break;
                case "D":    // Download disegni 2D 3D
                    rgEngine3D.Download3D(args[1], args[2], sIdFam);
                    break;

                // An unknown mode is reported only after the lookup has already run.
                default:
                    MessageBox.Show(LanguageEngine.LanguageItem("MessageBox.parametro1ko:testo"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
            }

        }
    }
}
