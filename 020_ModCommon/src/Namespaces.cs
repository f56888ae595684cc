// Namespaces that 020's files name in `using` lines only: no type of 020 is taken from them, and
// nothing else in the build declares them. They are declared empty here so the using lines stay as written.
namespace Any.Attri { }
namespace Any.Model.Data { }
namespace Any.Model.Site { }
namespace Any.RegHot { }
namespace Any.Arithmetic.Tree.Node { }
namespace Any.Container { }
namespace Any.Brands { }
namespace Any.Datalayer { }
namespace Any.Datalayer.Services { }
namespace Any.Datalayer.Logical { }
namespace Any.Helper.AppHelpers { }
namespace Any.Helper.BrandNode { }
namespace Any.Extensions { }
namespace Any.RevMod { }
namespace Any.Log4 { }
namespace Any.Feature { }
namespace Any.Options { }
namespace Any.Activity { }
namespace Any.Logic { }
namespace Any.MVC { }
namespace Any.Core.Service { }
namespace Any.Core.Controller { }
namespace Any.Core.UI { }
namespace Any.Core.UI.Controller { }
namespace AnyDAO.Model { }
