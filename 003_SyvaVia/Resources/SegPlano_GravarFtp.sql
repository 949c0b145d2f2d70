-- Envio por FTP do arquivo gerado pela tarefa.
INSERT INTO ProcSegPlano_Ftp (id_ProcSegPlano, servidor, porta, usuario, senha)
VALUES (@p_id_ProcSegPlano, @p_servidor, @p_porta, @p_usuario, @p_senha);
