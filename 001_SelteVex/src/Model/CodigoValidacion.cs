/*
 * Row type for SQLite: Id is an auto-incremented primary key, and the hash code is that Id.
 */
using SQLite;
using System;

namespace SelteVex.Model
{
    public class CodigoValidacion
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Codigovalidacion { get; set; }
        public DateTime Fecha { get; set; }
        public int Validado { get; set; }
        /// <summary>
        /// Objects with equal Id share a hash code, but Equals is not overridden, so equality still
        /// compares references.
        /// </summary>
        public override int GetHashCode()
        {
            return Id;
        }
    }
}
