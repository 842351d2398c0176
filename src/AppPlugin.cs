/*
 * Wraps one account's automation for the host: the constructor builds a worker form and a template
 * form holding it, and Start, Stop and ResetCount forward to the worker.
 */
using Obsalin.Tool;
using System.Threading.Tasks;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {

        public readonly Account Account;

        public readonly FrmBrideBex FrmPlugin;

        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmPlugin = new FrmBrideBex(account, frmMenu);
            // Built after FrmPlugin, which it receives.
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            // Joins the account code and id with a fixed separator character.
            return Account.Code + "詛" + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        public void Stop()
        {
            FrmPlugin.Close();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        public async Task Start()
        {
            FrmPlugin.Start();
        }



    }
}
