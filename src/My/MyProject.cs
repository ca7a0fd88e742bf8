using System.CodeDom.Compiler;
using Microsoft.VisualBasic;

namespace SptLink.My
{
    [HideModuleName]
    [GeneratedCode("MyTemplate", "8.0.0.0")]
    internal static class MyProject
    {
        private static readonly MyComputer m_Computer = new MyComputer();

        internal static MyComputer Computer
        {
            get
            {
                return m_Computer;
            }
        }
    }
}
