-- Uma tarefa do sistema, com o nome do usuário (banco da aplicação ##NOMEDB).
SELECT p.*, u.UserName AS nome_usuario
  FROM ProcSegPlano p (nolock)
  LEFT JOIN ##NOMEDB.dbo.aspnet_Users u (nolock) ON u.LoweredUserName = LOWER(p.usuario)
 WHERE p.id_ProcSegPlano = @p_id AND p.sistema = @P_sistema AND (@p_usuario IS NULL OR p.usuario = @p_usuario);
