-- Dados de envio por FTP de uma tarefa.
SELECT f.*, p.nome_arquivo FROM ProcSegPlano_Ftp f (nolock) INNER JOIN ProcSegPlano p (nolock) ON p.id_ProcSegPlano = f.id_ProcSegPlano WHERE f.id_ProcSegPlano = @p_id;
