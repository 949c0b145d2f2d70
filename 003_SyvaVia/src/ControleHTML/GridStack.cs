/*
 * Describes one card in a grid layout, and the settings that card exposes, in a shape
 * Newtonsoft.Json can read and write. Only members marked JsonProperty appear in the JSON, under
 * the names id, index, height, width, x, y, auto-position and config. The name, control,
 * parameters, size limits and the two extra flags are marked JsonIgnore and are never serialized.
 * CardConfiguracoes is nested inside GridStack and is the element type of the Configuracoes list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ControleHTML
{
    public class GridStack
    {
        #region Tela
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("index")]
        public int Index { get; set; }
        #endregion

        #region Card
        /// <summary>
        /// These card members are never serialized, so they keep only what server code assigns to
        /// them.
        /// </summary>
        [JsonIgnore]
        public string Nome { get; set; }
        [JsonIgnore]
        public string Controle { get; set; }
        [JsonIgnore]
        public Dictionary<string, string> Parametros { get; set; }
        #endregion

        #region Dimensão
        /// <summary>
        /// Height, width, x and y are nullable so an unset value differs from 0; with the
        /// serializer's default null handling an unset one is written as null.
        /// </summary>
        [JsonProperty("height")]
        public int? Altura { get; set; }
        /// <summary>
        /// The size limits are plain ints and are not serialized, so any that are never assigned
        /// stay 0.
        /// </summary>
        [JsonIgnore]
        public int AlturaMin { get; set; }
        [JsonIgnore]
        public int AlturaMax { get; set; }
        [JsonProperty("width")]
        public int? Largura { get; set; }
        [JsonIgnore]
        public int LarguraMin { get; set; }
        [JsonIgnore]
        public int LarguraMax { get; set; }
        #endregion

        #region Posição
        [JsonProperty("x")]
        public int? Horizontal { get; set; }
        [JsonProperty("y")]
        public int? Vertical { get; set; }
        /// <summary>
        /// This flag is not nullable, so when it is never set it is written as false rather than
        /// null.
        /// </summary>
        [JsonProperty("auto-position")]
        public bool PosicaoAutomatica { get; set; }
        #endregion

        #region Configurações
        [JsonProperty("config")]
        public List<CardConfiguracoes> Configuracoes { get; set; }
        #endregion

        #region Extra
        [JsonIgnore]
        public bool TemExpandir { get; set; }
        [JsonIgnore]
        public bool DadosFicticios { get; set; }
        #endregion

        /// <summary>
        /// Default, value and args are object-typed, so after reading they hold whatever JSON value
        /// appeared, and their runtime type depends on the input.
        /// </summary>
        public class CardConfiguracoes
        {
            [JsonProperty("name")]
            public string Nome { get; set; }
            [JsonProperty("type")]
            public string Tipo { get; set; }
            [JsonProperty("mask")]
            public int? Mascara { get; set; }
            [JsonProperty("text")]
            public string Texto { get; set; }
            [JsonProperty("default")]
            public object Padrao { get; set; }
            [JsonProperty("options")]
            public string Opcoes { get; set; }
            [JsonProperty("assembly")]
            public string Biblioteca { get; set; }
            [JsonProperty("class")]
            public string Classe { get; set; }
            [JsonProperty("method")]
            public string Metodo { get; set; }
            [JsonProperty("args")]
            public object[] Argumentos { get; set; }
            /// <summary>
            /// Nullable ints and the nullable bool are written as null when unset, rather than as 0
            /// or false.
            /// </summary>
            [JsonProperty("table")]
            public int? Tabela { get; set; }
            [JsonProperty("columnDisplay")]
            public string ColunaExibicao { get; set; }
            [JsonProperty("columnValue")]
            public string ColunaValor { get; set; }
            [JsonProperty("value")]
            public object Valor { get; set; }
            [JsonProperty("inline")]
            public bool? Linha { get; set; }
        }
    }
}
