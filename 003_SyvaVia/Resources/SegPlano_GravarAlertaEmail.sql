-- E-mail a enviar ao fim da tarefa.
INSERT INTO ProcSegPlano_Alerta_Email (id_ProcSegPlano, destinatario, dest_oculto, assunto, mensagem, data_inclusao)
VALUES (@p_id_ProcSegPlano, @p_destinatario, @p_dest_Oculto, @p_assuto, @p_mensagem, GETDATE());
