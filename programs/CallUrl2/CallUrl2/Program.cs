/*
 * Opens the URL given as the first argument through the shell, and if that throws, retries by
 * running a browser command read from the registry.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace CallUrl2 {
    class Program {
        static void Main(string[] args) {
            // With no argument it prints usage and returns without trying to open anything.
            if(args.Length == 0){
              Console.WriteLine("Usage: CallUrl.exe <URL>\n");
              return;
            }
            
            try{
                //using start information instead of direct url seems to work better with new browser windows
                Process.Start(new ProcessStartInfo(args[0]));
            }catch{ //no browser for file-extension defined
                // Reads the named value under HKEY_CLASSES_ROOT, using "iexplore" when that value
                // is absent; the result is run as the program with the URL as its argument.
                string progID = Registry.ClassesRoot.GetValue(@"http\shell\open\command","iexplore") as string;
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo(progID,args[0]);
                process.StartInfo = startInfo;
                try{
                    process.Start();
                }catch{
                    // A second failure only prints this message.
                    Console.WriteLine("The Url of your application could not be called.\n"+
                            "Perhaps there is no browser defined for the file-extension\n"+
                            "or there is a problem to call the browser.\n");
                }
            }
        }
    }
}
