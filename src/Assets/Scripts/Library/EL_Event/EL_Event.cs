/// <summary>
/// イベント. 発生元を渡して呼ばれる.
/// </summary>
/// <typeparam name="T">発生元の型</typeparam>
/// <param name="iSender">発生元</param>
public delegate void EL_Event<T>(T iSender);
