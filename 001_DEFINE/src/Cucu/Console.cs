namespace Cucu
{
    /// <summary>
    /// 除錯訊息輸出 (標準輸出)
    /// </summary>
    public static class Console
    {
        public static void WriteLine(object value)
        {
            System.Console.WriteLine(value);
        }

        public static void WriteLine(string format, params object[] args)
        {
            System.Console.WriteLine(args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
