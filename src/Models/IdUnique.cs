/*
 * Wraps a single Guid value.
 */
using System;

namespace ALTELIN.Models
{
    public class IdUnique
    {
        public Guid UniqueID { get; set; }
    }
}
