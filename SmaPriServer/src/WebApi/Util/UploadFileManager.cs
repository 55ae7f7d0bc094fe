/*
 * Manages a temporary upload area: a tmp folder built from the directory part of
 * InfoHelper.GetExePath(), with one subfolder per job id. The length check and the file-name
 * trimming probe a path with a fresh GUID in the job-id position, so they measure against a save
 * folder whose id is 36 characters long. CreateTempFolder makes the root on demand. AllDelete
 * clears its contents and Delete removes one job's folder; both log IOException instead of
 * throwing. The access-control methods rewrite Windows ACLs so a given account may read and
 * execute print files, while SYSTEM access is kept or granted and Administrators get Delete.
 */
using SmaPri.Server.Helper;
using System;
using System.IO;

namespace SmaPri.Server.WebApi.Util
{
    public class UploadFileManager
    {
        private static readonly Jaf.Logging.Logger logger = Jaf.Logging.LoggerFactory.getLogger(typeof(UploadFileManager));

        /// <summary>
        /// 最大フォルダ長
        /// </summary>
        public int MAX_FOLDER
        {
            get { return 247; }
        }

        /// <summary>
        /// 最大パス長
        /// </summary>
        public int MAX_PATH
        {
            // Used as an inclusive bound: a probe path of exactly 255 characters still counts as
            // within limit in IsSavePathOverLimit and is left uncut by CutFileName.
            get { return 255; }
        }

        /// <summary>
        /// 一時保存フォルダのパスの返却
        /// 実行ファイルのフォルダ配下にtmpを作成
        /// </summary>
        /// <returns></returns>
        public string GetTempPath()
        {

            // The returned path must contain Path.DirectorySeparatorChar; if LastIndexOf returns
            // -1, the Substring below throws ArgumentOutOfRangeException.
            string execPath = InfoHelper.GetExePath();
            // Keeps everything before the last separator, so the result is the parent of the
            // executable's folder, without a trailing separator.
            string execDirPath = execPath.Substring(0, execPath.LastIndexOf(Path.DirectorySeparatorChar));
            // Only composes the path; the folder itself is created by CreateTempFolder.
            return Path.Combine(execDirPath, "tmp");

        }

        /// <summary>
        /// ジョブ番号を含む保存フォルダパスの返却
        /// </summary>
        /// <returns></returns>
        public string GetSavePath(string jobid)
        {
            // Adds one segment for the job id to the temp path; nothing is created on disk.
            return Path.Combine(GetTempPath(), jobid);
        }

        /// <summary>
        /// 保存予定パスを考慮して、最大長を超えるかどうかを返却
        /// </summary>
        public bool IsSavePathOverLimit(string filename)
        {
            // Only the length of this folder name matters. A GUID in default form is always 36
            // characters, so the check measures a job folder of that width.
            string tempstr = GetSavePath(System.Guid.NewGuid().ToString());
            // A literal backslash is appended rather than using Path.Combine, so exactly one
            // separator is counted before the name.
            tempstr = tempstr + @"\" + filename;
            // Example: if the probe folder path is 90 characters, a 164-character name gives
            // 90+1+164 = 255 and returns false; a 165-character name gives 256 and returns true.
            if (this.MAX_PATH >= tempstr.Length)
            {
                //正常系
                return false;
            }
            //異常系
            return true;
        }

        /// <summary>
        /// 保存パスを考慮して、最大長を超えないようにファイル名を切る
        /// </summary>
        public string CutFileName(string filename)
        {
            string tempstr = GetSavePath(System.Guid.NewGuid().ToString()) + @"\" + filename;
            // Stays unchanged when the whole probe path already fits within MAX_PATH.
            string resultFileName = filename;

            if (tempstr.Length > this.MAX_PATH)
            {
                // The extension comes from the file name alone; a name with no dot has none.
                string extStr = filename.Contains(".") ? filename.Substring(filename.LastIndexOf(".")) : string.Empty;
                // The name is located by the last backslash, so a backslash inside filename would
                // move this boundary into the name.
                string cutSavePath = tempstr.Substring(0, tempstr.LastIndexOf(@"\"));
                // Takes the name without its extension. Example: "report.pdf" yields "report", and
                // "a.tar.gz" yields "a.tar".
                string inputFileName = tempstr.Substring(cutSavePath.Length + 1, tempstr.Length - cutSavePath.Length - 1 - extStr.Length);
                // Cuts one character more than the overflow, so the trimmed path ends one below
                // MAX_PATH. Example: a 260-character path gives cutLength 6 and a new length of
                // 254.
                int cutLength = tempstr.Length - this.MAX_PATH + 1;
                // A stem too short to absorb the cut cannot be saved at this length. Equal lengths
                // pass and leave only the extension.
                if (inputFileName.Length < cutLength)
                {
                    // Thrown without a message, so the caller has to handle the case where
                    // trimming the name is not enough.
                    throw new System.ArgumentOutOfRangeException();
                }
                // Only the end of the stem is removed and the extension is kept whole. Example:
                // stem "abcdefghij" with cut 6 and ".pdf" becomes "abcd.pdf".
                inputFileName = inputFileName.Substring(0, inputFileName.Length - cutLength) + extStr;
                resultFileName = inputFileName;
            }


            // The name was sized against a GUID-width folder, so it fits only when the real job id
            // is no longer than 36 characters.
            return resultFileName;
        }

        

        /// <summary>
        /// ジョブ番号の指定フォルダを保存フォルダから削除
        /// </summary>
        /// <param name="jobid"></param>
        public void Delete(string jobid)
        {
            Jobid.JobidTable testJobidTable = new Jobid.JobidTable();
            
            try
            {
                // Deletes recursively. A missing folder raises DirectoryNotFoundException, which
                // derives from IOException and so is only logged. Other exceptions, such as
                // UnauthorizedAccessException, propagate to the caller.
                Directory.Delete(this.GetSavePath(jobid), true);
            }
            catch (IOException ex)
            {
                // Logged at Debug and swallowed, so the caller cannot tell that the delete failed.
                logger.Debug(ex);
            }
        }

        /// <summary>
        /// ディレクトリの属性がリードオンリーならば、属性リセットする
        /// </summary>
        /// <param name="dirInfo">ディレクトリ情報</param>
        private void RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            //基のディレクトリがリードオンリーならリセットする
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Assigns Normal outright, which also drops attributes such as Hidden, not only
                // ReadOnly.
                dirInfo.Attributes = FileAttributes.Normal;
            }
            //ディレクトリ内のすべてのファイルの属性を調べて、
            //リードオンリーは削除 
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fileInfo.Attributes = FileAttributes.Normal;
                }
            }
            // 再帰を使って、サブディレクトリも同様に処理する
            foreach (DirectoryInfo info in dirInfo.GetDirectories())
            {
                // Each level clears its own attribute and its files before descending, so the
                // whole tree is writable when the call returns.
                RemoveReadonlyAttribute(info);
            }
        }

        /// <summary>
        /// 保存フォルダ配下の全ファイルを削除
        /// </summary>
        public void AllDelete()
        {
            // Creates the root if it is absent, so GetFiles below does not fail on a first run.
            string path = this.CreateTempFolder();

            // Runs before any delete because File.Delete throws UnauthorizedAccessException on a
            // read-only file, and only IOException is caught below.
            RemoveReadonlyAttribute(new DirectoryInfo(path));

            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                try {
                    // A locked file raises IOException, which is logged and skipped, so the
                    // remaining files are still deleted.
                    File.Delete(file);
                }
                catch (IOException ex)
                {
                    logger.Debug(ex);
                }
            }

            string[] directories = Directory.GetDirectories(path);
            foreach (string dir in directories)
            {
                try {
                    // Each subfolder is deleted recursively; if one fails it stays in place and
                    // the loop moves on to the next.
                    Directory.Delete(dir, true);
                } catch (IOException ex)
                {
                    logger.Debug(ex);
                }
            }
        }

        /// <summary>
        /// 一時フォルダの作成
        /// </summary>
        /// <returns>対象フォルダのパス</returns>
        public string CreateTempFolder()
        {
            string path = this.GetTempPath();

            if (!Directory.Exists(path))
            {
                // Also creates any missing parent folders.
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// ファイルのパスから、ファイルにアタッチされたアクセス制御ルールを全て削除
        /// </summary>
        /// <param name="filePath"></param>
        public void DeleteFileAccessRules(string filePath)
        {
            System.Security.AccessControl.FileSecurity fileSecurity = File.GetAccessControl(filePath);
            // Turns off inheritance but copies the inherited rules in as explicit ones, so the
            // loop below can purge them. Purging does not remove inherited rules.
            fileSecurity.SetAccessRuleProtection(true, true);
            File.SetAccessControl(filePath, fileSecurity);

            // Re-read after saving so the rules enumerated below include the copied entries, which
            // are now explicit.
            fileSecurity = File.GetAccessControl(filePath);

            foreach (System.Security.AccessControl.FileSystemAccessRule accessRule in fileSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
            {
                System.Security.Principal.NTAccount ntAccount = accessRule.IdentityReference as System.Security.Principal.NTAccount;
                // Account names are compared as English strings, so this depends on the OS display
                // names. A SID with no name, such as a deleted account's, has no NTAccount and is
                // purged as well.
                if (ntAccount == null || ntAccount.Value == "APPLICATION PACKAGE AUTHORITY\\ALL APPLICATION PACKAGES")
                {
                    // The raw IdentityReference is used because the null case has no NTAccount to
                    // pass.
                    fileSecurity.PurgeAccessRules(accessRule.IdentityReference);
                }
                else if (ntAccount.Value != "NT AUTHORITY\\SYSTEM")
                {
                    // Removes every allow and deny rule for that account, so only rules whose
                    // account reads exactly NT AUTHORITY\SYSTEM remain.
                    fileSecurity.PurgeAccessRules(ntAccount);
                }
            }
            // Nothing reaches the file until this write; without it the purges stay in memory
            // only.
            File.SetAccessControl(filePath, fileSecurity);

        }

        /// <summary>
        /// 印刷するファイルに対してアクセス制限を変更する
        /// Administratorsグループは削除可能
        /// 引数IDには、アクセスを許可したいidを指定する
        /// 削除不可IDには、Administratorsグループと、SYSTEM（変更しない)が含まれる
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="id"></param>
        public void ChangeFileAccessRulesForPrint(string filePath, string id, string domain)
        {
            // "." is treated like an empty domain, and null also takes the same branch, so in both
            // cases the account is resolved from id alone.
            domain = domain == "." ? string.Empty : domain;

            System.Security.AccessControl.FileSecurity fileSecurity = File.GetAccessControl(filePath);

            // AddAccessRule adds to the rules already on the file rather than replacing them. This
            // rule has no inheritance flags, so it covers this file only.
            System.Security.AccessControl.FileSystemAccessRule fsar = new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.NTAccount("Administrators"), System.Security.AccessControl.FileSystemRights.Delete, System.Security.AccessControl.AccessControlType.Allow);
            fileSecurity.AddAccessRule(fsar);

            if (string.IsNullOrEmpty(domain))
            {
                fsar = new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.NTAccount(id), System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow);
            }
            else
            {
                // The two-argument form names the account as domain\id.
                fsar = new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.NTAccount(domain, id), System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow);
            }
            fileSecurity.AddAccessRule(fsar);

            // Only this write applies the Administrators Delete rule and the read-and-execute rule
            // to the file.
            File.SetAccessControl(filePath, fileSecurity);

        }

        /// <summary>
        /// Creates folderPath, then adds three rules: SYSTEM full control, Administrators Delete,
        /// and read-and-execute for id, qualified by domain unless the domain is empty or ".".
        /// ContainerInherit and ObjectInherit with PropagationFlags.None make each rule cover the
        /// folder, its subfolders and its files.
        /// </summary>
        public void CreateRestrictedFolder(string folderPath, string id, string domain)
        {
            System.Security.AccessControl.DirectorySecurity directorySecurity = new System.Security.AccessControl.DirectorySecurity();

            Directory.CreateDirectory(folderPath, directorySecurity);

            // Reads back only the Access section, so owner, group and audit data are neither
            // loaded nor written by the update below.
            directorySecurity = Directory.GetAccessControl(folderPath, System.Security.AccessControl.AccessControlSections.Access);                                                           

            // フォルダとフォルダ内のフォルダ・ファイルに対して、SYSTEMグループはFullControl（変更し制御）を許可する
            directorySecurity.AddAccessRule(
                    new System.Security.AccessControl.FileSystemAccessRule(
                            new System.Security.Principal.NTAccount("SYSTEM"),
                            System.Security.AccessControl.FileSystemRights.FullControl,
                            System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                            System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                            System.Security.AccessControl.PropagationFlags.None,
                            System.Security.AccessControl.AccessControlType.Allow));
            // フォルダとフォルダ内のフォルダ・ファイルに対して、AdministratorsグループはDelete（削除）を許可する
            directorySecurity.AddAccessRule(
                    new System.Security.AccessControl.FileSystemAccessRule(
                            new System.Security.Principal.NTAccount("Administrators"),
                            System.Security.AccessControl.FileSystemRights.Delete,
                            System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                            System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                            System.Security.AccessControl.PropagationFlags.None,
                            System.Security.AccessControl.AccessControlType.Allow));

            // Same empty-or-"." rule as ChangeFileAccessRulesForPrint, written as one condition;
            // both cases use the one-argument NTAccount.
            if (string.IsNullOrEmpty(domain) || domain.Equals("."))
            {
                // フォルダとフォルダ内のフォルダ・ファイルに対して、ログオン ユーザはReadAndExecute（読み取りと実行）を許可する
                directorySecurity.AddAccessRule(
                        new System.Security.AccessControl.FileSystemAccessRule(
                                new System.Security.Principal.NTAccount(id),
                                System.Security.AccessControl.FileSystemRights.ReadAndExecute,
                                System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                                System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                                System.Security.AccessControl.PropagationFlags.None,
                                System.Security.AccessControl.AccessControlType.Allow));
            }
            else
            {
                // 指定されたアカウントドメインを使用して、フォルダとフォルダ内のフォルダ・ファイルに対して、ReadAndExecute（読み取りと実行）を許可する
                directorySecurity.AddAccessRule(
                        new System.Security.AccessControl.FileSystemAccessRule(
                                new System.Security.Principal.NTAccount(domain, id),
                                System.Security.AccessControl.FileSystemRights.ReadAndExecute,
                                System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                                System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                                System.Security.AccessControl.PropagationFlags.None,
                                System.Security.AccessControl.AccessControlType.Allow));
            }
            // Writes the three added rules; until this call the folder carries only what
            // CreateDirectory applied.
            Directory.SetAccessControl(folderPath, directorySecurity);
        }


    }
}
