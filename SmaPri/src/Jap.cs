/*
 * Runs as a Windows service that starts and stops the server through Launcher. On start, it first
 * subscribes a logger to the app domain's unhandled exceptions, then logs the OS version and the
 * software version, and then calls Launcher.Start. If either version lookup fails, the error is
 * logged and that value stays empty, so startup goes on. Failures in Launcher.Start or
 * Launcher.Stop are logged and rethrown.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using Jaf.Logging;
using SmaPri.Server;
using SmaPri.Helper;

namespace SmaPri
{    
    class Jap : ServiceBase
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(Jap));

        /// <summary>
        /// ExceptionObject can be any object, so only real Exception instances are logged and
        /// anything else is dropped.
        /// </summary>
        static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null) logger.Error(ex);
        }


        private IContainer components = null;

        public Jap()
        {
            InitializeComponent();
        }
        protected override void OnStart(string[] args)
        {
            // This is subscribed before any other startup work, so exceptions raised on other
            // threads from then on reach the log.
            System.Threading.Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(UnhandledException);
            try
            {
                string OSVersion = string.Empty;
                string SoftwareVersion = string.Empty;

                try
                {
                    OSVersion = Server.Helper.OsInfo.Version();
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }

                try
                {

                    // The Length check guards an empty argument array. With args = {"INSTALLER"},
                    // the product version is never read and "[INSTALLER]" is logged in its place.
                    if (args.Length>0 && args[0].Equals("INSTALLER"))
                    {
                        SoftwareVersion = "[INSTALLER]";

                    }
                    else
                    {

                        SoftwareVersion = new VersionHelper().ProductVersion().ToString();
                    }
                }

                catch (Exception ex)
                { 
                    logger.Error(ex);
                }
                logger.Info(Environment.NewLine + SmaPriLib.Properties.SmaPriResources.OsVersion + OSVersion + Environment.NewLine + SmaPriLib.Properties.SmaPriResources.SetupVersion + SoftwareVersion);
                Launcher.Start();
            }
          
            catch (Exception ex)
            {
                logger.Error(ex, SmaPriLib.Properties.SmaPriResources.ErrorServiceRun);
                // Rethrowing after logging lets ServiceBase see the exception and report the start
                // as failed instead of running.
                throw;
            }
        }

        protected override void OnStop()
        {
            try
            {
                Launcher.Stop();
            }
            catch(Exception ex){
            
                logger.Error(ex, SmaPriLib.Properties.SmaPriResources.ErrorServiceStop);
                // The exception is rethrown so that ServiceBase also sees the stop as failed.
                throw;
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.ServiceName = "Jas Print Service";
        }
        #endregion

    }
}
