/*
 * SQLite row for a text message, keyed by a Guid, with its add time and an IsNew flag.
 */
using System;
using SQLite;

namespace ALTELIN.Models
{
    public class Message
    {
        [PrimaryKey]
        public Guid IdMessage { get; set; }
        public DateTime DateAdd { get; set; }
        public string Msg { get; set; }

        public bool IsNew { get; set; }
    }
}
