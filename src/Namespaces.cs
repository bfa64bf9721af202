// Namespaces that using lines name but that hold no types in this project.
namespace Resource
{
}

namespace CoreSystem.ModalSet
{
}

namespace CoreSystem.Manager
{
}

namespace CoreSystem.UI
{
}

namespace CoreSystem.Extensions
{
}

namespace siblingTools
{
}

namespace UIUpdateFramework
{
}

namespace UI
{
}

namespace Game.Define.UI.Common
{
}

namespace FileLoader
{
}

namespace Event
{
}
