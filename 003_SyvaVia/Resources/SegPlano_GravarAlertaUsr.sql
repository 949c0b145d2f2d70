-- Alerta ao usuário ao fim da tarefa.
INSERT INTO ProcSegPlano_Alerta_Usuario (id_ProcSegPlano, usuario, mensagem, enviar_email, alerta_sms, data_inclusao)
VALUES (@p_id_ProcSegPlano, @p_usuario, @p_mensagem, @p_enviar_Email, @p_alerta_Sms, GETDATE());
