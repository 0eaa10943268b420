// Stand-in for the maker's ZaldeNiaLibrary: only the registration check that MainWindow calls.
// The check stays in force: this stand-in never grants a registration.
namespace ZaldeNiaLibrary
{
    public static class cRegistrazione
    {
        public static bool canRun()
        {
            return false;
        }

        public static bool getModulo_TunnelPlus()
        {
            return false;
        }
    }
}
