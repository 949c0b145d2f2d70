-- Arquivo gerado por uma tarefa.
SELECT id_ProcSegPlano, arquivo, tipo_arquivo, nome_arquivo FROM ProcSegPlano (nolock) WHERE id_ProcSegPlano = @P_Nro_Processo;
