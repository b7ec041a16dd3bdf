/*
 * Carries a Nic, its Alias, two selection flags and a debt amount, and builds two display labels
 * from them. NicAlias and NicAlias2 pick the label by the same rules, and NicAlias adds the debt
 * formatted as currency in the es-CO culture.
 */
using System;
using System.Globalization;

namespace SelteVex.Model
{
    public class ResponseFavorites2
    {
        public string Nic { get; set; }
        public bool Seleccionado { get; set; }
        public string Alias { get; set; }
        public bool swSelec { get; set; }
        /// <summary>
        /// An empty Nic or "Todas" shows Nic, "0" shows only Alias, and an empty or "sin alias"
        /// Alias shows Nic alone; otherwise both appear, so Nic "123" with Alias "Casa" gives
        /// "123(Casa) Deuda: " plus the amount.
        /// </summary>
        public string NicAlias
        {
            get
            {
                string aux = string.Empty;
                if (string.IsNullOrEmpty(Nic) || Nic == "Todas")
                {
                    aux = Nic + " Deuda: " + string.Format(new System.Globalization.CultureInfo("es-CO"), "{0:C}", amt_ValorDeuda);
                }
                else if (Nic == "0")
                {
                    aux = Alias + " Deuda: " + string.Format(new System.Globalization.CultureInfo("es-CO"), "{0:C}", amt_ValorDeuda);
                }
                else if (string.IsNullOrEmpty(Alias) || Alias.ToLower().Trim() == "SIN ALIAS".ToLower().Trim())
                {
                    aux = Nic + " Deuda: " + string.Format(new System.Globalization.CultureInfo("es-CO"), "{0:C}", amt_ValorDeuda);
                }
                else
                {
                    aux = Nic + "(" + Alias + ") Deuda: " + string.Format(new System.Globalization.CultureInfo("es-CO"), "{0:C}", amt_ValorDeuda);
                }
                return aux;
            }
        }

        /// <summary>
        /// Same choice without the debt; a null Nic returns null, as does Nic "0" with a null
        /// Alias.
        /// </summary>
        public string NicAlias2
        {
            get
            {
                string aux = string.Empty;
                if (string.IsNullOrEmpty(Nic) || Nic == "Todas")
                {
                    aux = Nic;
                }
                else if (Nic == "0")
                {
                    aux = Alias;
                }
                else if (string.IsNullOrEmpty(Alias) || Alias.ToLower().Trim() == "SIN ALIAS".ToLower().Trim())
                {
                    aux = Nic;
                }
                else
                {
                    aux = Nic + "(" + Alias + ")";
                }
                return aux;
            }
        }

        public decimal amt_ValorDeuda { get; set; }

    }
}
