-- Notificação da tarefa para os usuários informados (lista separada por vírgulas).
INSERT INTO ProcSegPlano_Notificacao (id_ProcSegPlano, usuario_inclusao, usuario, chave, mensagem, data_inclusao)
SELECT @p_id, @p_usuario_inclusao, u.UserName, @p_chave, @p_mensagem, GETDATE()
  FROM ##NOMEDB.dbo.aspnet_Users u
 WHERE ',' + @p_usuario + ',' LIKE '%,' + u.UserName + ',%';
