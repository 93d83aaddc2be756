// 只被 using 的命名空間, 沒有成員
namespace YH { }
namespace FData { }
namespace BT.Data { }
