/*
 * Runs the built SptLink through dotnet in a fresh temporary directory and checks its console
 * text, exit code and output bytes. Run is shared by all three tests; xUnit gives each test its
 * own class instance, so each test has its own WorkDir, which Dispose removes.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace SptLink.Tests
{
    // Each test starts the built program as its own process, since a bad line ends the process.
    public class SptLinkTests : IDisposable
    {
        private readonly string WorkDir = System.IO.Directory.CreateTempSubdirectory("SptLink").FullName;

        public void Dispose()
        {
            System.IO.Directory.Delete(WorkDir, true);
        }

        private string Run(out int ExitCode, params string[] Args)
        {
            // The working directory is WorkDir, so relative file names in the arguments resolve
            // there.
            ProcessStartInfo StartInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = WorkDir, RedirectStandardOutput = true };
            StartInfo.ArgumentList.Add(System.IO.Path.Combine(AppContext.BaseDirectory, "SptLink.dll"));
            foreach (string Arg in Args)
                StartInfo.ArgumentList.Add(Arg);
            using (Process Linker = Process.Start(StartInfo))
            {
                // Reading all output before WaitForExit keeps a full output pipe from blocking the
                // child.
                string Output = Linker.StandardOutput.ReadToEnd();
                Linker.WaitForExit();
                ExitCode = Linker.ExitCode;
                return Output;
            }
        }

        [Fact]
        public void ArgumentChecks()
        {
            int ExitCode;
            // Covers no arguments, one argument and a missing source; each gives exit code 0.
            Assert.Contains("用法:SptLink FileNam1 FileName2", Run(out ExitCode));
            Assert.Equal(0, ExitCode);
            Assert.Contains("参数不正确!", Run(out ExitCode, "prog.spt"));
            Assert.Equal(0, ExitCode);
            Assert.Contains("没有这个文件!", Run(out ExitCode, "prog.spt", "prog.bin"));
            Assert.Equal(0, ExitCode);
        }

        [Fact]
        public void LinksLabelsNumbersAndText()
        {
            System.IO.File.WriteAllText(System.IO.Path.Combine(WorkDir, "prog.spt"),
                "start:\r\n1\r\n-2\r\nhello&\r\nend;\r\nstart;\r\n@ a comment\r\n7@ trailing\r\nend:\r\n99\r\nsay \"hi\", you&\r\n");
            // A 64-byte file already at the output name checks the deletion: the expected result
            // is only 44 bytes.
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(WorkDir, "prog.bin"), new byte[64]);
            int ExitCode;
            Assert.Contains("编译成功!", Run(out ExitCode, "prog.spt", "prog.bin"));
            Assert.Equal(1, ExitCode);
            // Expected bytes: 1 and -2 as ints, "hello" plus a zero, the end reference patched to
            // 0x1A because that label follows 26 bytes, and the start reference patched to 0. The
            // comment line writes nothing, 7 and 99 follow as ints, then the quoted text and a
            // zero.
            Assert.Equal(Convert.FromHexString("01000000feffffff68656c6c6f001a00000000000000070000006300000073617920226869222c20796f7500"),
                System.IO.File.ReadAllBytes(System.IO.Path.Combine(WorkDir, "prog.bin")));
            // Absolute names must give identical bytes, since Path.Combine keeps them as they are.
            Run(out ExitCode, System.IO.Path.Combine(WorkDir, "prog.spt"), System.IO.Path.Combine(WorkDir, "abs.bin"));
            Assert.Equal(System.IO.File.ReadAllBytes(System.IO.Path.Combine(WorkDir, "prog.bin")),
                System.IO.File.ReadAllBytes(System.IO.Path.Combine(WorkDir, "abs.bin")));
        }

        [Fact]
        public void BadLineEndsTheProgram()
        {
            System.IO.File.WriteAllText(System.IO.Path.Combine(WorkDir, "bad.spt"), "1\r\nabc\r\n2\r\n");
            int ExitCode;
            // The third line is never read; EndApp exits with code 0 and no success line.
            string Output = Run(out ExitCode, "bad.spt", "bad.bin");
            Assert.Contains("Error:错误代码abc", Output);
            Assert.DoesNotContain("编译成功!", Output);
            Assert.Equal(0, ExitCode);
        }
    }
}
