using System.Text;
using System.Runtime.InteropServices;

namespace MRB2PMX
{
    /// <summary>
    /// 
    /// </summary>
    public class IniFile
    {
        private string filePath;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lpApplicationName"></param>
        /// <param name="lpKeyName"></param>
        /// <param name="lpDefault"></param>
        /// <param name="lpReturnedstring"></param>
        /// <param name="nSize"></param>
        /// <param name="lpFileName"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, StringBuilder lpReturnedstring, int nSize, string lpFileName);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lpApplicationName"></param>
        /// <param name="lpKeyName"></param>
        /// <param name="lpstring"></param>
        /// <param name="lpFileName"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpstring, string lpFileName);


        /// <summary>
        /// 
        /// </summary>
        /// <param name="filePath"></param>
        public IniFile(string filePath) { this.filePath = filePath; }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string this[string section, string key]
        {
            // 取得
            get
            {
                // Values longer than 255 characters are cut off by the 256-character buffer. A
                // missing key returns an empty string.
                var buffer = new StringBuilder(256);
                GetPrivateProfileString(section, key, string.Empty, buffer, buffer.Capacity, filePath);
                return buffer.ToString();
            }
            // 設定
            set
            {
                // Setting a null value removes the key through the Win32 call, and a relative file
                // path resolves against the Windows directory, not the working directory.
                WritePrivateProfileString(section, key, value, filePath);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public string GetValue(string section, string key, string defaultvalue)
        {
            var buffer = new StringBuilder(256);
            GetPrivateProfileString(section, key, defaultvalue, buffer, buffer.Capacity, filePath);
            return buffer.ToString();
        }
    }
}
