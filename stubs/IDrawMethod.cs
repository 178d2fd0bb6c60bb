// Stand-in for the host program's plug-in interface, which can't be had here: the one member it
// asks of a draw method.
using System;
using System.Collections.Generic;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        (string[] zhuangType, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> drawFun) DrawMethod();
    }
}
