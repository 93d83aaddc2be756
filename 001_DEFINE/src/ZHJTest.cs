/// <summary>
/// 檢查結果的除錯輸出
/// </summary>
public static class ZHJTest
{
    /// <summary>
    /// Writes the result's enum name to the console, for example "Result : OK".
    /// </summary>
    public static void Log(DEFINE.RESULT eResult)
    {
        System.Console.WriteLine("Result : {0}", eResult);
    }
}
