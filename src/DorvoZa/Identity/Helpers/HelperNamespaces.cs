// Namespaces that AccountService imports; no type of theirs is used yet.
namespace DorvoZa.Identity.Helpers.FilterHelpers.BaseFilters { }
namespace DorvoZa.Identity.Helpers.FilterHelpers.Filters { }
namespace DorvoZa.Identity.Helpers.TokenHelpers { }
namespace DorvoZa.Identity.Helpers.UnitHelpers { }
