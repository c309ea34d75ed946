/*
 * Starts the desktop application in Japanese, lets only one copy run at a time by means of a named
 * mutex, and then shows the SoftwareLocker.TrialMaker dialog, built from localized resource
 * strings. The main StandardForm opens with that same TrialMaker unless the dialog reports that
 * the usage limit is exceeded. Any exception raised during setup or while the form runs is shown
 * in message boxes. A second launch only shows a notice and exits.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Threading;
using System.Reflection;

namespace TORDAFEN
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Set first, before any of the CultureClass.culture lookups below.
            CultureClass.Language = "日本語";

            // Both calls must come before any window is created, and
            // SetCompatibleTextRenderingDefault throws if one already exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //-----------------------以下でアクティベート処理
            ResourceManager rm = new System.Resources.ResourceManager("TORDAFEN.TORDAFEN", Assembly.GetExecutingAssembly());
            bool createdNew;
            // createdNew is true only for the process that first creates this named mutex, and
            // that process owns it; any later launch gets false and goes to the else branch.
            Mutex mutex = new Mutex(true, "JalneTro.KeisokuExpress", out createdNew);
            
            
            if(createdNew == true){
                try
                {
                    string meg_013 = rm.GetString("String013", CultureClass.culture);
                    // The folder sits under CommonApplicationData, which is shared by all users,
                    // and is created if absent because TrialMaker is given a file path inside it.
                    string appUserFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\InterLocus\KEISOKUexpress";
                    if (Directory.Exists(appUserFolderPath) == false)
                    {
                        Directory.CreateDirectory(appUserFolderPath);
                    }
                    // The arguments are a key string, a .reg file next to the executable, a data
                    // file in the shared folder, the meg_013 text, and the values 30, 1000 and
                    // "534", which TrialMaker interprets.
                    SoftwareLocker.TrialMaker tm =
                        new SoftwareLocker.TrialMaker(
                        //各ソフト固有のKey
                        "BASE_KEY_PLACEHOLDER",
                        Application.StartupPath + @"\RegFile.reg",
                        appUserFolderPath + @"\TMSetp.dbf",
                        meg_013,
                        30,
                        1000,
                        "534");
                 
                    byte[] AppKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                                    0x00, 0x00, 0x00, 0x00,
                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                    0x00, 0x00, 0x00, 0x00 };
                    // The 24-byte array is assigned before ShowDialog is called; 24 bytes is a key
                    // length TripleDES accepts.
                    tm.TripleDESKey = AppKey;

                    // The variable numbers do not follow the resource keys or the ShowDialog
                    // argument order, so when changing a message, check both this list and the
                    // call.
                    string meg_001 = rm.GetString("String001", CultureClass.culture);
                    string meg_002 = rm.GetString("String002", CultureClass.culture);
                    string meg_003 = rm.GetString("String003", CultureClass.culture);
                    string meg_004 = rm.GetString("String004", CultureClass.culture);
                    string meg_005 = rm.GetString("String005", CultureClass.culture);
                    string meg_006 = rm.GetString("String006", CultureClass.culture);
                    string meg_007 = rm.GetString("String007", CultureClass.culture);
                    string meg_008 = rm.GetString("String007", CultureClass.culture);
                    string meg_009 = rm.GetString("String008", CultureClass.culture);
                    string meg_010 = rm.GetString("String009", CultureClass.culture);
                    string meg_011 = rm.GetString("String010", CultureClass.culture);
                    string meg_012 = rm.GetString("String011", CultureClass.culture);
                    string meg_018 = rm.GetString("String012", CultureClass.culture);
                    string meg_053 = rm.GetString("String212", CultureClass.culture);

                    SoftwareLocker.TrialMaker.RunTypes res;
                    res = tm.ShowDialog(meg_001, meg_002,
                        meg_010, meg_011, meg_012, meg_018,
                        meg_003, meg_005, meg_006, meg_009, meg_004,
                        meg_007, meg_008, meg_053);

             
                    //ダイアログの結果で処理を変更
                    switch (res)
                    {
                        
                        // Only this result stops startup; every other RunTypes value falls to
                        // default.
                        case SoftwareLocker.TrialMaker.RunTypes.Applicationの使用限度数が超えているので起動しない:
                            //起動しない
                            break;

                        default:
                            //起動する
                            Application.Run(new StandardForm(tm));
                            break;

                    }
                }
                catch (Exception e)
                {
                    // The message, stack trace and source appear as three separate boxes, and
                    // afterwards Main still reaches KeepAlive.
                    MessageBox.Show(e.Message);
                    MessageBox.Show(e.StackTrace);
                    MessageBox.Show(e.Source);
                }

                // Keeps the mutex reachable until the form has closed; if it were collected
                // earlier, a second instance could start while this one is still running.
                GC.KeepAlive(mutex);
            }else{
                //多重起動だった場合、MessageBoxを表示して終了。
                MessageBox.Show(rm.GetString("String147", CultureClass.culture),
                    rm.GetString("String014", CultureClass.culture),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }
    }
}
