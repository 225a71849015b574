namespace BelleTia
{
    static class Helper
    {
        /// <summary>
        /// Pads a number below 10 with a leading zero, for file names built from dates.
        /// </summary>
        public static string ZeroPad(int i)
        {
            if (i < 10)
                return "0" + i;
            return i.ToString();
        }
    }
}
