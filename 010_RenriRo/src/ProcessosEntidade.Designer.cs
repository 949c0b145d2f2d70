namespace RenriRo
{
    using PriveLin;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class ProcessosEntidade
    {
        public Decimal? Id { get; set; }
        public String Id_Envio { get; set; }
        public String Funcao { get; set; }
        public Int32? Grupo { get; set; }
        public Int32 Evento { get; set; }
        public Int32 Condominio { get; set; }
        public String Codigo { get; set; }
        public Int32 Origem { get; set; }
        public DateTime? Data_Inicial { get; set; }
        public DateTime? Data_Final { get; set; }
        public Int32? Mes { get; set; }
        public Int32? Ano { get; set; }
        public DateTime? Data_Limite { get; set; }
        public Int32? Autorizado { get; set; }
        public DateTime? Autorizado_Data { get; set; }
        public String Autorizado_Usuario { get; set; }
        public Boolean? Removida_Autorizacao { get; set; }
        public DateTime? Removida_Autorizacao_Data { get; set; }
        public String Removida_Autorizacao_Usuario { get; set; }
        public DateTime? Cancelado_Data { get; set; }
        public String Cancelado_Usuario { get; set; }
        public DateTime? Apuracao_Data { get; set; }
        public DateTime? Envio_Data { get; set; }
        public DateTime? Envio_Data_Falha { get; set; }
        public DateTime? Retorno_Envio_Data { get; set; }
        public Boolean? Retorno_Envio_Aceito { get; set; }
        public DateTime? Processamento_Data { get; set; }
        public DateTime? Processamento_Data_Falha { get; set; }
        public Boolean? Processamento_Sincronizado { get; set; }
        public String Protocolo { get; set; }
        public String Recibo { get; set; }
        public String Versao_Reinf { get; set; }
        public Ambiente? Ambiente_Reinf { get; set; }
        public Int32? Certificado_Id { get; set; }
        public String Certificado_Nome { get; set; }
        public TipoCertificado Certificado_Tipo { get; set; }
        public Boolean Certificado_Solicitar_Senha { get; set; }
        public String Certificado_Senha { get; set; }
        public Int32? Id_Log { get; set; }
        public Char? Operacao { get; set; }
        public String Tag_Assinar { get; set; }
        public Byte Contribuinte_Tp_Insc { get; set; }
        public String Contribuinte_Nro_Insc { get; set; }
        public String Contribuinte_Nro_Insc_Arquivo { get; set; }
        public Byte Transmissor_Tp_Insc { get; set; }
        public String Transmissor_Nro_Insc { get; set; }
        public Boolean Tem_Falha { get; set; }
        public Boolean Somente_Consulta { get; set; }
        public String Usuario { get; set; }
        public string Chave_Gui { get; set; }
        public Boolean Exception { get; set; }
        public DateTime? Exception_Data { get; set; }
        public String Exception_Msg { get; set; }
        public Boolean Erro_Certificado { get; set; }
        public DateTime? Erro_Certificado_Data { get; set; }
        public Boolean? Remover_Contribuinte_Base_Teste { get; set; }
        public Boolean? Reenviar { get; set; }
        public Int32? Remover_Evento { get; set; }
        public String Remover_Evento_Recibo { get; set; }
        public Boolean Erro_WebService { get; set; }
        public DateTime? Erro_WebService_Data { get; set; }
        public Int32? Evento_Filho { get; set; }
        public DateTime Data_Geracao { get; set; }
        public Int32? Id_Controle { get; set; }
        public Int32? Tipo_Envio { get; set; }
        public Int32? Cod_Filial { get; set; }
        public Int32? Evento_Exclusao { get; set; }
        public Boolean? Reabertura { get; set; }

        public void AlimentaEntidade(ref List<ProcessosEntidade> processosEntidades, DataTable oDt)
        {
            try
            {
                if (processosEntidades == null)
                    processosEntidades = new List<ProcessosEntidade>();
                else
                    processosEntidades.Clear();

                if (oDt.Rows.Count > 0)
                {
                    foreach (DataRow r in oDt.Rows)
                    {
                        if (processosEntidades.Where(x => x.Id == NullValor(this.Id, r["id"])).Count() == 0)
                        {
                            processosEntidades.Add(new ProcessosEntidade()
                            {
                                Id = NullValor(this.Id, r["id"]),
                                Id_Envio = NullValor(this.Id_Envio, r["id_envio"]),
                                Funcao = NullValor(this.Funcao, r["funcao"]),
                                Grupo = NullValor(this.Grupo, r["grupo"]),
                                Evento = NullValor(this.Evento, r["evento"]),
                                Condominio = NullValor(this.Condominio, r["condominio"]),
                                Codigo = NullValor(this.Codigo, r["codigo"]),
                                Data_Inicial = NullValor(this.Data_Inicial, r["data_inicial"]),
                                Data_Final = NullValor(this.Data_Final, r["data_final"]),
                                Mes = NullValor(this.Mes, r["mes"]),
                                Ano = NullValor(this.Ano, r["ano"]),
                                Data_Limite = NullValor(this.Data_Limite, r["data_limite"]),
                                Autorizado = NullValor(this.Autorizado, r["autorizado"]),
                                Autorizado_Data = NullValor(this.Autorizado_Data, r["autorizado_data"]),
                                Autorizado_Usuario = NullValor(this.Autorizado_Usuario, r["autorizado_usuario"]),
                                Removida_Autorizacao = NullValor(this.Removida_Autorizacao, r["removida_autorizacao"]),
                                Removida_Autorizacao_Data = NullValor(this.Removida_Autorizacao_Data, r["removida_autorizacao_data"]),
                                Removida_Autorizacao_Usuario = NullValor(this.Removida_Autorizacao_Usuario, r["removida_autorizacao_usuario"]),
                                Cancelado_Data = NullValor(this.Cancelado_Data, r["cancelado_data"]),
                                Cancelado_Usuario = NullValor(this.Cancelado_Usuario, r["cancelado_usuario"]),
                                Apuracao_Data = NullValor(this.Apuracao_Data, r["apuracao_data"]),
                                Envio_Data = NullValor(this.Envio_Data, r["envio_data"]),
                                Envio_Data_Falha = NullValor(this.Envio_Data_Falha, r["envio_data_falha"]),
                                Retorno_Envio_Data = NullValor(this.Retorno_Envio_Data, r["retorno_envio_data"]),
                                Retorno_Envio_Aceito = NullValor(this.Retorno_Envio_Aceito, r["retorno_envio_aceito"]),
                                Processamento_Data = NullValor(this.Processamento_Data, r["processamento_data"]),
                                Processamento_Data_Falha = NullValor(this.Processamento_Data_Falha, r["processamento_data_falha"]),
                                Processamento_Sincronizado = NullValor(this.Processamento_Sincronizado, r["processamento_sincronizado"]),
                                Protocolo = NullValor(this.Protocolo, r["protocolo"]),
                                Recibo = NullValor(this.Recibo, r["recibo"]),
                                Versao_Reinf = NullValor(this.Versao_Reinf, r["versao_Reinf"]),
                                Ambiente_Reinf = String.IsNullOrWhiteSpace(r["Ambiente_Reinf"].ToString()) ? (Ambiente_Reinf = null) : r["Ambiente_Reinf"].ToString() == "1" ? Ambiente.Producao : Ambiente.Restrita,
                                Certificado_Id = NullValor(this.Certificado_Id, r["certificado_id"]),
                                Certificado_Nome = NullValor(this.Certificado_Nome, r["certificado_nome"]),
                                Certificado_Tipo = r["certificado_tipo"].ToString() == "A1" ? TipoCertificado.A1 : r["certificado_tipo"].ToString() == "A2" ? TipoCertificado.A2 : r["certificado_tipo"].ToString() == "A3" ? TipoCertificado.A3 : r["certificado_tipo"].ToString() == "A4" ? TipoCertificado.A4 : r["certificado_tipo"].ToString() == "S1" ? TipoCertificado.S1 : r["certificado_tipo"].ToString() == "S2" ? TipoCertificado.S2 : r["certificado_tipo"].ToString() == "S3" ? TipoCertificado.S3 : TipoCertificado.S4,
                                Certificado_Solicitar_Senha = NullValor(this.Certificado_Solicitar_Senha, r["certificado_solicitar_senha"]),
                                Certificado_Senha = NullValor(this.Certificado_Senha, r["certificado_senha"]),
                                Id_Log = NullValor(this.Id_Log, r["id_log"]),
                                Operacao = NullValor(this.Operacao, r["operacao"]),
                                Tag_Assinar = NullValor(this.Tag_Assinar, r["tag_assinar"]),
                                Contribuinte_Tp_Insc = NullValor(this.Contribuinte_Tp_Insc, r["contribuinte_tp_insc"]),
                                Contribuinte_Nro_Insc = NullValor(this.Contribuinte_Nro_Insc, r["contribuinte_nro_insc"]),
                                Contribuinte_Nro_Insc_Arquivo = NullValor(this.Contribuinte_Nro_Insc, r["contribuinte_nro_insc_arquivo"]),
                                Transmissor_Tp_Insc = NullValor(this.Transmissor_Tp_Insc, r["transmissor_tp_insc"]),
                                Transmissor_Nro_Insc = NullValor(this.Transmissor_Nro_Insc, r["transmissor_nro_insc"]),
                                Tem_Falha = false,
                                Somente_Consulta = NullValor(this.Somente_Consulta, r["somente_consulta"]),
                                Chave_Gui = NullValor(this.Chave_Gui, r["chave_gui"]),
                                Exception = false,
                                Exception_Data = null,
                                Erro_Certificado = false,
                                Erro_Certificado_Data = null,
                                Remover_Contribuinte_Base_Teste = NullValor(this.Remover_Contribuinte_Base_Teste, r["remover_contribuinte_base_teste"]),
                                Reenviar = NullValor(this.Reenviar, r["reenviar"]),
                                Remover_Evento = NullValor(this.Remover_Evento, r["remover_evento"]),
                                Remover_Evento_Recibo = NullValor(this.Remover_Evento_Recibo, r["remover_evento_recibo"]),
                                Data_Geracao = NullValor(this.Data_Geracao, r["data_geracao"]),
                                Id_Controle = NullValor(this.Id_Controle, r["id_controle"]),
                                Tipo_Envio = NullValor(this.Tipo_Envio, r["tipo_envio"]),
                                Evento_Exclusao = NullValor(this.Evento_Exclusao, r["evento_exclusao"]),
                                Reabertura = NullValor(this.Reabertura, r["reabertura"])
                            });
                        }
                    }
                }
            }
            catch (Exception x)
            {
                ErroAlimentacao(ref processosEntidades, oDt);
                throw new Exception("[ProcessosEntidade.AlimentaEntidade] " + Global.errorMsg(x));
            }
        }

        private void ErroAlimentacao(ref List<ProcessosEntidade> processosEntidades, DataTable oDt)
        {
            try
            {
                if (oDt.Rows.Count > 0)
                {
                    foreach (DataRow r in oDt.Rows)
                    {
                        if (processosEntidades.Where(x => x.Id == NullValor(this.Id, r["id"])).Count() == 0)
                        {
                            processosEntidades.Add(new ProcessosEntidade()
                            {
                                Id = NullValor(this.Id, r["id"])
                            });
                        }
                    }
                }
            }
            catch (Exception x)
            {
                throw new Exception(Global.errorMsg(x));
            }
        }

        private T NullValor<T>(T Propriedade, Object Valor)
        {
            try
            {
                Type type = typeof(T);
                Type underlyingType = Nullable.GetUnderlyingType(type);
                if (underlyingType != null)
                    return (T)(Valor != null && !String.IsNullOrWhiteSpace(Valor.ToString()) ? Convert.ChangeType(Valor, underlyingType) : default(T));
                else
                    return (T)(Valor != null && !String.IsNullOrWhiteSpace(Valor.ToString()) ? Convert.ChangeType(Valor, type) : default(T));
            }
            catch (Exception x)
            {
                throw new Exception(Global.errorMsg(x));
            }
        }
    }
}
