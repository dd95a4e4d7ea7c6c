/*
 * String-valued identifier whose equality, operators and hash all use the string. It falls back to
 * generated values of the form u_0, u_1, and so on.
 */
using System;

namespace RalreLin
{
    public class ID
    {
        /// <summary>
        /// The counter is shared by every ID. The post-increment in GetUniqueID makes the first
        /// generated value u_0, then u_1.
        /// </summary>
        private static ulong UID = 0;

        private static string GetUniqueID() { return "u_" + UID++; }

        private string Id { get; set; } = "";

        public ID() { Id = GetUniqueID(); }

        /// <summary>
        /// Null or empty input gets a generated value, so an ID never holds an empty string.
        /// </summary>
        public ID(string id) { Id = id == null || id == "" ? GetUniqueID() : id; }

        public static explicit operator string(ID id) => id.Id;

        /// <summary>
        /// These operators read Id from both sides, so a null ID operand throws
        /// NullReferenceException.
        /// </summary>
        public static bool operator ==(ID id1, ID id2) => id1.Id == id2.Id;
        public static bool operator !=(ID id1, ID id2) => id1.Id != id2.Id;

        public static bool operator ==(ID id1, string id2) => id1.Id == id2;
        public static bool operator !=(ID id1, string id2) => id1.Id != id2;

        public static bool operator ==(string id1, ID id2) => id1 == id2.Id;
        public static bool operator !=(string id1, ID id2) => id1 != id2.Id;

        public override string ToString() => Id;

        public override bool Equals(object obj)
        {
            return obj is ID && ((ID)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
