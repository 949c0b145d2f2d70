-- Dados de e-mail de uma tarefa.
SELECT e.*, p.usuario, p.nome_arquivo FROM ProcSegPlano_Alerta_Email e (nolock) INNER JOIN ProcSegPlano p (nolock) ON p.id_ProcSegPlano = e.id_ProcSegPlano WHERE e.id_ProcSegPlano = @p_id;
