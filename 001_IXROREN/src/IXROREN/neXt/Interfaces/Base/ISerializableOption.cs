/*
 * Marks an option that is keyed, typed and can also be cloned.
 */
using System;

namespace IXROREN.neXt.Interfaces.Base
{
    public interface ISerializableOption : ISerializableOptionBase, ICloneable
    {
    }
}
