// ===========================================================
//
// STAND-IN (remplaçant) de IxsaBexExecutor.exe
//
// L'exécuteur de la suite est un autre programme, absent ici.
// Ce remplaçant écrit les arguments reçus (un par ligne) dans
// IxsaBexExecutor.args.txt à côté de lui, puis reste en vie un
// moment (ClFichier.LancerExe ne dit "bien lancé" que s'il tourne encore).
//
// ===========================================================

using System;
using System.IO;
using System.Threading;

namespace IxsaBexExecutor
{
    static class Program
    {
        static void Main(string[] args)
        {
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IxsaBexExecutor.args.txt"), args);
            Thread.Sleep(5000);
        }
    }
}
