-- Usuários a notificar sobre a tarefa e os usuários do banco da aplicação (##NOMEDB).
SELECT n.* FROM ProcSegPlano_Notificacao n (nolock) WHERE n.id_ProcSegPlano = @p_id;
SELECT u.UserName FROM ##NOMEDB.dbo.aspnet_Users u (nolock) ORDER BY u.UserName;
