namespace Jalbevo
{
    /// <summary>
    /// 與 Cucu.Console 相同的輸出
    /// </summary>
    public static class Console
    {
        public static void WriteLine(string format, params object[] args)
        {
            Cucu.Console.WriteLine(format, args);
        }
    }
}
