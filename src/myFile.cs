/*
 * Thin wrappers over StreamReader, StreamWriter, BinaryWriter and BinaryReader for the program's
 * text and binary files. Text is read and written in Encoding.Default, the system ANSI code page
 * on .NET Framework. The binary pair stores and reads back length-prefixed strings, and the binary
 * reader returns empty strings instead of raising at the end of data.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace service_Manage
{
    /// <summary>
    /// 用于读文本文件。
    /// </summary>

    public class MyFile_Read
    {
        public readonly string sFileName = "";
        private StreamReader sr;
        public readonly int linesCount;   //总行数

        public MyFile_Read(string strFileName)
        {
            // The file is read once to count its lines into linesCount, then reopened so later
            // reads start from the top; every file is therefore scanned twice.
            sr = new StreamReader(strFileName, Encoding.Default);  //创建文件流
            string s;
            linesCount = 0;
            while ((s = sr.ReadLine()) != null)
            {
                linesCount++;
            }
            sr.Close();
            sr = new StreamReader(strFileName, Encoding.Default);  //创建文件流
            sFileName = strFileName;
        }

        /// <summary>
        /// 读取行
        /// </summary>
        /// <returns></returns>
        public String ReadLine()
        {
            // Returns null once the end of the file is reached, as StreamReader does.
            if (sr != null)
                return sr.ReadLine();
            return "";
        }

        /// <summary>
        /// 读取所有内容
        /// </summary>
        /// <returns></returns>
        public String ReadAll()
        {
            if (sr != null)
                return sr.ReadToEnd();
            return "";
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            if (sr != null)
                sr.Close();
        }
    }//class


    public class MyFile_Write
    {
        public readonly string sFileName = "";
        private StreamWriter sw;

        public MyFile_Write(string strFileName, bool isAppend)
        {
            sw = new StreamWriter(strFileName, isAppend, Encoding.Default);
            // AutoFlush stays off, but WriteLine and Write flush after each call, so every write
            // reaches the file before the call returns.
            sw.AutoFlush = false;
            sFileName = strFileName;
        }

        public void WriteLine(object obj)
        {
            if (sw != null)
            {
                sw.WriteLine(obj);
                sw.Flush();
            }
        }

        public void Write(object obj)
        {
            if (sw != null)
            {
                sw.Write(obj);
                sw.Flush();
            }
        }

        public void Close()
        {
            if (sw != null)
                sw.Close();
        }

    }//class 

    /// <summary>
    /// 二进制文件写入
    /// </summary>
    public class MyFile_Write_Binary
    {
        private BinaryWriter bw;

        public MyFile_Write_Binary(string strFileName)
        {
            // FileMode.Append creates the file if it is missing and positions the stream at its
            // end.
            bw = new BinaryWriter(File.Open(strFileName, FileMode.Append));

        }

        public void Close()
        {
            bw.Close();
        }

        public void WriteLine(string strLine)
        {
            if (bw != null)
            {
                // BinaryWriter.Write(string) stores a length prefix then UTF-8 bytes and adds no
                // newline, so records are separated only by their prefixes.
                bw.Write(strLine);
                bw.Flush();
            }
        }
    }


    /// <summary>
    /// 二进制文件保存格式读文件
    /// </summary>
    public class MyFile_read_Binary
    {
        private BinaryReader br;
        private string tempStr = "";

        public MyFile_read_Binary(string strFileName)
        {
            br = new BinaryReader(File.Open(strFileName, FileMode.Open));
        }

        public void Close()
        {
            br.Close();
        }

        /// <summary>
        /// 读取行
        /// </summary>
        /// <returns></returns>
        public String ReadLine()
        {
            try
            {
                // Any read error, including EndOfStreamException at the end, yields "", so an
                // empty record cannot be told apart from the end of the file.
                tempStr = br.ReadString();
            }
            catch (Exception)
            {
                tempStr = "";
            }
            return tempStr;
         
        }

        /// <summary>
        /// 读取所有内容
        /// </summary>
        /// <returns></returns>
        public String ReadAll()
        {
            tempStr = "";
            try
            {
                while (true)
                {
                    // Loops until ReadString throws at the end of data; records are joined with no
                    // separator, so "ab" then "cd" returns "abcd".
                    tempStr += br.ReadString();
                }
            }
            catch (Exception)
            { 
            
            }
            return tempStr;
        }
    }
}
