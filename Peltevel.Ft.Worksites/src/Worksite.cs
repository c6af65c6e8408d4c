using System;
using Peltevel.Common;

namespace Peltevel.Ft.Worksites {

    public sealed record WorksiteId(Guid Item);

    /// <summary>
    /// A worksite that passed validation: a real Id and a name of at most 15 characters.
    /// </summary>
    public sealed record Worksite(WorksiteId Id, String15 Name);

}
