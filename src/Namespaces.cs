// Namespaces that the scripts import and that hold nothing they use.
namespace Common { }
namespace Core.Activity { }
namespace Core.Data { }
namespace Core.DataFlyer { }
namespace GameScript { }
