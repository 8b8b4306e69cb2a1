using System;
using System.Net;
using System.IO;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public class FtpClient
    {
        // declarations
        string host;
        string user;
        string pass;
        /// <summary>
        /// The request, response and stream are fields shared by every method, so a single instance
        /// must not run two transfers at once.
        /// </summary>
        FtpWebRequest ftpRequest = null;
        FtpWebResponse ftpResponse = null;
        Stream ftpStream = null;
        /// <summary>
        /// All transfers use this chunk size for each read and write.
        /// </summary>
        int bufferSize = 2048;
        /// <summary>
        /// Only Upload sets this. It keeps the last failure and is not cleared by a later success.
        /// </summary>
        public string ErrorMessage = "";

        /* Construct Object */
        public FtpClient(string hostIP, string userName, string password) 
        {
            // Every request adds the ftp:// scheme itself, so a host given with it is taken without.
            host = hostIP.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase) ? hostIP.Substring(6) : hostIP;
            user = userName;
            pass = password;
        }

        /* Download File */
        public void Download(string remoteFile, string localFile, bool BinaryMode)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + remoteFile);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = BinaryMode;
                // Passive mode makes the client open the data connection, which lets transfers
                // work through firewalls that block incoming connections. KeepAlive leaves the
                // control connection open so later requests can reuse it.
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Get the FTP Server's Response~Stream */
                ftpStream = ftpResponse.GetResponseStream();
                /* Open a File Stream to write the Downloaded File */
                FileStream localFileStream = new FileStream(localFile, FileMode.Create);
                /* Buffer for the Downloaded Data */
                byte[] byteBuffer = new byte[bufferSize];
                // This is a plain copy loop: read up to bufferSize (2048) bytes, write exactly the
                // count returned, and stop when Read returns 0. A 5000-byte file arrives as chunks
                // of 2048, 2048 and 904.
                int bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                /* Download the File by Writing the Buffered Data Until the Transfer is Complete */
                try
                {
                    while (bytesRead > 0)
                    {
                        localFileStream.Write(byteBuffer, 0, bytesRead);
                        bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                    }
                }
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
                /* Resource Cleanup */
                localFileStream.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            return;
        }
        
        /* Upload File */
        public bool Upload(string localFile, string remoteFile, bool BinaryMode)
        {
            // Each step sets ErrPoint before it runs, so after an exception it names the last
            // stage that was reached. It is reset to empty only after the whole copy loop has
            // finished.
            string ErrPoint = "";
            FileStream localFileStream = null;
            bool bUploadSucceeded = true;
            try
            {
                /* Create an FTP Request */
                ErrPoint = "URI error";
                string strRemotePath = "ftp://" + host + remoteFile.Replace("\\", "/");
                ErrPoint = "FTP webrequest error";
                ftpRequest = (FtpWebRequest)WebRequest.Create( strRemotePath );
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = BinaryMode;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ErrPoint = "Upload file error";
                ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
                /* Establish Return Communication with the FTP Server */
                ErrPoint = "FTPStream error";
                // For an upload, data goes out through the request stream. The server's reply is
                // never fetched here, so the outcome depends only on the writes and closes
                // finishing without an exception.
                ftpStream = ftpRequest.GetRequestStream();
                /* Open a File Stream to Read the File for Upload */
                ErrPoint = "File open error";
                localFileStream = new FileStream(localFile, FileMode.Open);
                /* Buffer for the Data to Upload */
                byte[] byteBuffer = new byte[bufferSize];
                ErrPoint = "read sent bytes error";
                int bytesSent = localFileStream.Read(byteBuffer, 0, bufferSize);
                /* Upload the File by Sending the Buffered Data Until the Transfer is Complete */
                ErrPoint = "write bytes error";
                // Stream.Read returns 0 only at end of file, so a zero-byte local file sends
                // nothing, leaves the loop at once and still reports success.
                while (bytesSent != 0)
                {
                    ftpStream.Write(byteBuffer, 0, bytesSent);
                    bytesSent = localFileStream.Read(byteBuffer, 0, bufferSize);
                }
                // This is reached only when every chunk has been written; any exception jumps to
                // the catch block, which sets the result to false.
                bUploadSucceeded = true;
                ErrPoint = "";
            }
            catch (Exception Ex) 
            {
                bUploadSucceeded = false;
                // On failure ErrorMessage is replaced, not appended to. The stage label is added
                // only when there is an inner exception, so a failure without one reports
                // Ex.Message alone.
                ErrorMessage = Ex.Message;
                if (Ex.InnerException != null)
                {
                    ErrorMessage += " [" + Ex.InnerException.Message + "][" + ErrPoint + "]";
                }
            }
            finally
            {
                /* Resource Cleanup */
                if (localFileStream != null) localFileStream.Close();
                if (ftpStream != null) ftpStream.Close();
                ftpRequest = null;
            }

            return bUploadSucceeded;
        }

        /* Delete File */
        public void Delete(string remoteFile)
        {
            try
            {
                /* Create an FTP Request */
                string strRemotePath = "ftp://" + host + remoteFile.Replace("\\", "/");
                ftpRequest = (FtpWebRequest)WebRequest.Create(strRemotePath);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Resource Cleanup */
                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            return;
        }

        /* Rename File */
        public void Rename(string currentRemoteFile, string newRemoteFile)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create("ftp://" + host + "/" + currentRemoteFile);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.Rename;
                /* Rename the File */
                ftpRequest.RenameTo = newRemoteFile;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Resource Cleanup */
                ftpResponse.Close();
                ftpRequest = null;
            }

            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            return;
        }

        /* Create a New Directory on the FTP Server */
        public void CreateDirectory(string newRemoteDirectory)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + newRemoteDirectory);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Resource Cleanup */
                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            return;
        }

        /* Get the Date/Time a File was Created */
        public string GetFileCreatedDateTime(string remoteFile)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create("ftp://" + host + "/" + remoteFile);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();
                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);
                /* Store the Raw Response */
                string fileInfo = null;
                /* Read the Timestamp from the Response */
                try { fileInfo = ftpResponse.LastModified.ToString(); }
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
                /* Resource Cleanup */
                ftpReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                /* Return File Created Date Time */
                return fileInfo;
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            /* Return an Empty string if Failed */
            return "";
        }

        /* Get the Size of a File */
        public string GetFileSize(string remoteFile)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create("ftp://" + host + "/" + remoteFile);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();
                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);
                /* Store the Raw Response */
                string fileInfo = null;
                /* Read the Size from the Response */
                try { fileInfo = ftpResponse.ContentLength.ToString(); } 
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
                /* Resource Cleanup */
                ftpReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                /* Return File Size */
                return fileInfo;
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            /* Return an Empty string if Failed */
            return "";  
        }

        // list
        public string[] DirectoryListSimple(string remoteDirectory)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + remoteDirectory);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();
                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);
                /* Store the Raw Response */
                string directoryRaw = null;
                /* Read Each Line of the Response and Append a Pipe to Each Line for Easy Parsing */
                try {
                    while (ftpReader.Peek() != -1)
                    {
                        // Each line ends with "|", so the split always yields a final empty
                        // element. For the listing "a", "b" the result is {"a", "b", ""}.
                        directoryRaw += ftpReader.ReadLine() + "|";
                    }
                }
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
                /* Resource Cleanup */
                ftpReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                /* Return the Directory Listing as a string Array by Parsing 'directoryRaw' with the Delimiter you Append (I use | in This Example) */
                try
                {
                    // If the server sends no lines, directoryRaw is still null and Split throws.
                    // That exception is caught, and the method falls through to return a
                    // one-element array holding an empty string.
                    return directoryRaw.Split("|".ToCharArray());
                }
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            /* Return an Empty string array if Failed */
            return new string[] { "" };  
        }

        // list
        public string[] DirectoryListDetailed(string remoteDirectory)
        {
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + remoteDirectory);
                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);
                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = true;
                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();
                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);
                /* Store the Raw Response */
                string directoryRaw = null;
                /* Read Each Line of the Response and Append a Pipe to Each Line for Easy Parsing */
                try
                {
                    while (ftpReader.Peek() != -1)
                    {
                        directoryRaw += ftpReader.ReadLine() + "|";
                    }
                }
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
                /* Resource Cleanup */
                ftpReader.Close();
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
                /* Return the Directory Listing as a string Array by Parsing 'directoryRaw' with the Delimiter you Append (I use | in This Example) */
                try
                {
                    return directoryRaw.Split("|".ToCharArray());
                }
                catch (Exception ex) 
                { Console.WriteLine(ex.ToString()); }
            }
            catch (Exception ex) 
            { Console.WriteLine(ex.ToString()); }
            /* Return an Empty string array if Failed */
            return new string[] { "" };  
        }
    }
}
