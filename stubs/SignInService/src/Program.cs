// Stand-in for the account (sign-in) and licence web service: see SignInServiceStandIn.
using System;
using System.Threading;

namespace SignInService
{
    internal static class Program
    {
        /// <summary>
        /// Usage: SignInService.exe [prefix], default http://localhost:5180/. Runs until stopped.
        /// </summary>
        private static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:5180/";
            using (var service = new SignInServiceStandIn(prefix))
            {
                service.Start();
                Console.WriteLine($"Sign-in service stand-in refusing every request at {prefix}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
