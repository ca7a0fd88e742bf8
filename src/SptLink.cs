/*
 * Assembles a text source into a binary file, making two passes over one open output. ChangeFile
 * reads the source line by line and writes 4-byte integers and zero-terminated text. It records
 * the output position of each label line ("name:") and writes a zero placeholder for each
 * reference line ("name;"). When the source is fully read, it seeks back to every placeholder and
 * writes the 0-based offset of the label with the same name. Main checks the arguments and sets
 * the working directory that ChangeFile resolves both names against, so Main must run first.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace SptLink
{
    static class Module1
    {
        /// <summary>
        /// Set by Main before ChangeFile runs; Path.Combine leaves an absolute name unchanged, so
        /// only relative names are resolved against it.
        /// </summary>
        static string MyWorkDir;

        [STAThread]
        public static int Main(string[] cmdArgs)
        {
            Console.WriteLine("SptLink v1.0");
            Console.WriteLine("by示例作者");
            // UBound gives the last index, so -1 means no arguments and 1 means exactly two.
            long paracount = Information.UBound(cmdArgs);

            if (paracount == -1L)
            {
                Console.WriteLine("用法:SptLink FileNam1 FileName2");
                return 0;
            }

            if (paracount != 1L)
            {
                Console.WriteLine("参数不正确!");
                return 0;
            }

            // Only the source is checked, relative to the process's current directory, which is
            // the same directory MyWorkDir takes below.
            if (!System.IO.File.Exists(cmdArgs[0]))
            {
                Console.WriteLine("没有这个文件!");
                return 0;
            }

            MyWorkDir = SptLink.My.MyProject.Computer.FileSystem.CurrentDirectory;

            Console.WriteLine("编译中...");
            ChangeFile(cmdArgs[0], cmdArgs[1]);
            Console.WriteLine("编译成功!");
            // Returns 1 only on success; every rejection above returns 0.
            return 1;
        }

        public static void ChangeFile(string FileName1, string FileName2)
        {
            string Line0 = "";
            long ASMIndex, Position, RefIndex;
            int SPos = 0;
            // Label table: 1-based output position and name, kept in step by index; both arrays
            // start with 1001 slots and double together when full.
            long[] ASMPos = new long[1001];
            string[] ASMName = new string[1001];
            long ASMCount = 0;
            // Reference table with the same layout: the 1-based position of each placeholder and
            // the label name it waits for.
            long[] RefPos = new long[1001];
            string[] RefName = new string[1001];
            long RefCount = 0;
            RefIndex = 0L;
            ASMIndex = 0L;
            // Deleting first makes the output start empty; Binary mode keeps existing bytes, so
            // otherwise LOF would count the old contents and every recorded position would be off.
            if (System.IO.File.Exists(System.IO.Path.Combine(MyWorkDir, FileName2)))
                FileSystem.Kill(System.IO.Path.Combine(MyWorkDir, FileName2));
            FileSystem.FileOpen(1, System.IO.Path.Combine(MyWorkDir, FileName1), OpenMode.Input);
            FileSystem.FileOpen(2, System.IO.Path.Combine(MyWorkDir, FileName2), OpenMode.Binary);

            while (!FileSystem.EOF(1))
            {
                Line0 = FileSystem.LineInput(1).Trim();
                // Everything from the first @ on is a comment; a line that is only a comment
                // becomes empty and writes nothing.
                Position = Strings.InStr(Line0, "@", CompareMethod.Text);

                if (Position != 0L)
                    Line0 = Strings.Left(Line0, checked((int)(Position - 1L)));
                
                // The checks run in a fixed order, so a line holding both ':' and ';' counts as a
                // label, and text after the marker is ignored.
                Position = Strings.InStr(Line0, ":", CompareMethod.Text);
                if (Position != 0L)
                {
                    if (ASMCount == ASMPos.Length)
                    {
                        Array.Resize(ref ASMPos, ASMPos.Length * 2);
                        Array.Resize(ref ASMName, ASMName.Length * 2);
                    }
                    // Writes are sequential, so LOF+1 is the 1-based position of the next byte
                    // written; a label therefore marks the data that follows it.
                    ASMPos[checked((int)ASMCount)] = FileSystem.LOF(2) + 1L;
                    ASMName[checked((int)ASMCount)] = Strings.Left(Line0, checked((int)(Position - 1L)));
                    ASMCount = checked(ASMCount + 1L);
                }
                else
                {
                    Position = Strings.InStr(Line0, ";", CompareMethod.Text);

                    if (Position != 0L)
                    {
                        if (RefCount == RefPos.Length)
                        {
                            Array.Resize(ref RefPos, RefPos.Length * 2);
                            Array.Resize(ref RefName, RefName.Length * 2);
                        }
                        // Reserves a 4-byte zero int for the second pass; a reference to a name
                        // that is never defined keeps the zero.
                        RefPos[checked((int)RefCount)] = FileSystem.LOF(2) + 1L;
                        SPos = 0;
                        FileSystem.FilePut(2, SPos);
                        RefName[checked((int)RefCount)] = Strings.Left(Line0, checked((int)(Position - 1L)));
                        RefCount = checked(RefCount + 1L);
                    }
                    else
                    {
                        Position = Strings.InStr(Line0, "&", CompareMethod.Text);
                        if (Position != 0L)
                        {
                            Line0 = Strings.Left(Line0, checked((int)(Position - 1L)));
                            if (Strings.Len(Line0) != 0L)
                            {
                                // Record number -1 writes at the current position, and in Binary
                                // mode the string has no length prefix, so "hello&" yields five
                                // letters and one zero byte.
                                FileSystem.FilePut(2, Line0 + '\0', -1L, false);
                            }
                        }
                        else if (Strings.Len(Line0) != 0L)
                        {
                            // IsNumber returns "1" or "0", converted to a long to pick the case.
                            switch (Conversions.ToLong(IsNumber(Line0)))
                            {
                                case 1:
                                    {
                                        // The int is written as 4 little-endian bytes, e.g. "-2"
                                        // gives FE FF FF FF; a value outside the int range throws
                                        // OverflowException from the checked cast.
                                        SPos = checked((int)Math.Round(Conversion.Val(Line0)));
                                        FileSystem.FilePut(2, SPos);
                                        break;
                                    }
                                case 0:
                                    {
                                        Console.WriteLine("Error:错误代码" + Line0);
                                        // Ends the whole process at once, leaving the output
                                        // partly written, so Main never prints its success line.
                                        ProjectData.EndApp();
                                        break;
                                    }
                            }
                        }
                    }
                }
            }

            // Second pass: every label is compared with each reference using ordinal,
            // case-sensitive ==; with duplicate label names the last one wins, since each match
            // overwrites the placeholder.
            for (; ; )
            {
                if (!(RefIndex < RefCount))
                    break;

                ASMIndex = 0L;
                while (true)
                {
                    if (!(ASMIndex < ASMCount))
                        break;

                    if (RefName[checked((int)RefIndex)] == ASMName[checked((int)ASMIndex)])
                    {
                        FileSystem.Seek(2, RefPos[checked((int)RefIndex)]);
                        // Stores the 0-based offset: a label recorded at position 27 is written as
                        // 26 (0x1A).
                        SPos = checked((int)(ASMPos[checked((int)ASMIndex)] - 1L));
                        FileSystem.FilePut(2, SPos);
                    }

                    ASMIndex = checked(ASMIndex + 1L);
                }

                RefIndex = checked(RefIndex + 1L);
            }

            FileSystem.FileClose(1);
            FileSystem.FileClose(2);
        }

        /// <summary>
        /// Returns "1" when the text is non-empty and every character is a digit or '-', in any
        /// position and number; otherwise returns "0".
        /// </summary>
        public static string IsNumber(string Text)
        {
            long HighPos, I;
            long TempChar;
            HighPos = Strings.Len(Text);
            for (I = 1L; I <= HighPos; I = checked(I + 1L))
            {
                TempChar = Strings.Asc(Strings.Mid(Text, checked((int)I), 1));
                // In character codes, 45 is '-' and 48 to 57 are '0' to '9'.
                if (TempChar != 45L)
                {
                    if (TempChar >= 48L & TempChar <= 57L)
                    {
                    }
                    else
                    {
                        return "0";
                    }
                }
            }
            // ChangeFile never passes empty text, but empty input would skip the loop and reach
            // this check, giving "0".
            if (Strings.Len(Text) == 0)
            {
                return "0";
            }

            return "1";
        }
    }
}
