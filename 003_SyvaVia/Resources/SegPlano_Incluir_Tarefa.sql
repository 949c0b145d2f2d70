-- Inclui uma tarefa na fila de segundo plano e devolve o id gerado em @p_id.
INSERT INTO ProcSegPlano (usuario, classe, objeto, sistema, id_solicitacao, codigo, iniciar_em, id_ProcSegPlano_depende, qtde_tentativas, situacao, prioridade, data_inclusao)
VALUES (@p_USUARIO, @p_CLASSE, @p_OBJETO, @p_Sistema, @p_id_solicitacao, @p_codigo, ISNULL(@p_Iniciar_Em, GETDATE()), @p_id_ProcSegPlano_Depende, ISNULL(@p_qtde_tentativas, 1), 0, 0, GETDATE());
SET @p_id = SCOPE_IDENTITY();
SELECT @p_id AS p_id;
