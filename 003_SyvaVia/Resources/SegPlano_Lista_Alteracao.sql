-- Dados de uma tarefa para alteração do agendamento (usuário do banco da aplicação ##NOMEDB).
SELECT p.*, u.UserName AS nome_usuario
  FROM ProcSegPlano p (nolock)
  LEFT JOIN ##NOMEDB.dbo.aspnet_Users u (nolock) ON u.LoweredUserName = LOWER(p.usuario)
 WHERE p.id_ProcSegPlano = @P_id;
