/*
 * Loads the database connection settings from the registry into bindable properties, writing a set
 * of defaults when the IP value is empty, and copies the stored password into the view's password
 * box. The test command reads the password back from the box, saves all five settings, then tries
 * CreateConnection. Success shows a message and closes the dialog; failure shows the error text
 * and leaves it open.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using Torrozo.UI.Charting.Command;
using DataAnalysisControl.Core;
using Torrozo.UI.Charting.View;
using DataAnalysisControl.Properties;
namespace Torrozo.UI.Charting.ViewModel
{
    /// <summary>
    /// View model for the database connection dialog. The settings are kept in the registry under
    /// "Torrozo".
    /// </summary>
    public class DbConnConfigViewModel : ChartingBaseViewModel
    {
        private DbConnConfig _view;
        public DbConnConfigViewModel(DbConnConfig view)
        {
            _view = view;

            TestDbConnectionCommand = new ChartingCommand((o) => true,
                (o) =>
                {
                    OnTestDbConnection(o);
                });

            CloseCommand = new ChartingCommand((o) => true,
                (o) =>
                {
                    CloseWin(o);
                });



            Ip = RegEdit.ReadRegedit("Torrozo", "Database_IP");
            // When empty, defaults for address, port, user, password and database name are
            // written, and all five are then read again from the registry.
            if (string.IsNullOrEmpty(Ip))
            {

                RegEdit.WriteRegedit("Torrozo", "Database_Ip", "127.0.0.1");
                RegEdit.WriteRegedit("Torrozo", "Database_Port", "5432");
                RegEdit.WriteRegedit("Torrozo", "Database_User", "postgres");
                RegEdit.WriteRegedit("Torrozo", "Database_Pwd", "<db-password>");
                RegEdit.WriteRegedit("Torrozo", "Database_Name", "postgres");
            }
            Ip = RegEdit.ReadRegedit("Torrozo", "Database_IP");
            Port = RegEdit.ReadRegedit("Torrozo", "Database_Port");
            User = RegEdit.ReadRegedit("Torrozo", "Database_User");
            Pwd = RegEdit.ReadRegedit("Torrozo", "Database_Pwd");
            DbName = RegEdit.ReadRegedit("Torrozo", "Database_Name");
            // The password box is filled and read in code, because WPF's PasswordBox.Password
            // can't be data bound.
            view.pwdbox.Password = Pwd;

        }

        private void OnTestDbConnection(object param)
        {
            // Settings are saved before the test, so they stay stored even when the connection
            // fails.
            this.Pwd =  _view.pwdbox.Password;
            RegEdit.WriteRegedit("Torrozo", "Database_Ip", this.Ip);
            RegEdit.WriteRegedit("Torrozo", "Database_Port", this.Port);
            RegEdit.WriteRegedit("Torrozo", "Database_User", this.User);
            RegEdit.WriteRegedit("Torrozo", "Database_Pwd", this.Pwd);
            RegEdit.WriteRegedit("Torrozo", "Database_Name", this.DbName);

            string msg;
            if (CreateConnection(out msg))
            {
                // The Windows Forms MessageBox is named in full because System.Windows, also
                // imported, has its own MessageBox.
                System.Windows.Forms.MessageBox.Show(Resource.DbConnConfigViewModel_OnTestDbConnection_DBConnect_succeed, "Database", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                _view.Close();
            }
            else
                System.Windows.Forms.MessageBox.Show(Resource.DbConnConfigViewModel_OnTestDbConnection_db_failed + msg, "Database", MessageBoxButtons.OK, MessageBoxIcon.Error);
            
        }

        /// <summary>
        /// Closes without saving; values typed since the last test are not written.
        /// </summary>
        private void CloseWin(object param)
        {
            _view.Close();
        }

        #region Public Properties
        public ICommand TestDbConnectionCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string User { get; set; }
        public string Pwd { get; set; }
        public string DbName { get; set; }
        #endregion




    }
}
