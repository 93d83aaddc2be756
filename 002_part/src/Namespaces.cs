// Namespaces that files name only in a using directive; nothing is declared in them.
namespace ENUM { }
namespace GameDataWithPlay { }
namespace BT.Tools { }
