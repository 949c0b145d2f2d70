-- Grava o arquivo gerado pela tarefa (ou a exceção) e a conclui.
UPDATE ProcSegPlano
   SET arquivo = @p_Arquivo, tipo_arquivo = @p_tipo_arquivo, nome_arquivo = @p_nome_arquivo, excecao = @P_Excecao, id_catalogo = @p_id_catalogo,
       situacao = CASE WHEN @P_Excecao IS NULL THEN 2 ELSE 3 END, fim = GETDATE()
 WHERE id_ProcSegPlano = @p_id;
