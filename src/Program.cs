namespace Wave_me
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (WaveMeGame game = new WaveMeGame())
            {
                game.Run();
            }
        }
    }
#endif
}
