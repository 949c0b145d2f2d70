-- Tarefas do sistema filtradas pela tela de acompanhamento (usuários do banco da aplicação ##NOMEDB).
SELECT p.*, u.UserName AS nome_usuario
  FROM ProcSegPlano p (nolock)
  LEFT JOIN ##NOMEDB.dbo.aspnet_Users u (nolock) ON u.LoweredUserName = LOWER(p.usuario)
 WHERE p.sistema = @P_sistema
   AND (@p_usuario IS NULL OR p.usuario = @p_usuario)
   AND ((@p_Pendentes = 1 AND p.situacao = 0) OR (@p_Executando = 1 AND p.situacao = 1) OR (@p_concluido = 1 AND p.situacao = 2)
        OR (@p_concluido_falha = 1 AND p.situacao = 3) OR (@p_excluido = 1 AND p.situacao = 4)
        OR (@p_Pendentes = 0 AND @p_Executando = 0 AND @p_concluido = 0 AND @p_concluido_falha = 0 AND @p_excluido = 0))
   AND (@P_Data IS NULL OR p.data_inclusao >= @P_Data)
   AND (@p_DataFinal IS NULL OR p.data_inclusao < DATEADD(day, 1, @p_DataFinal))
   AND (@p_prioridade = 0 OR p.prioridade = 1)
   AND (@p_funcao IS NULL OR p.classe = @p_funcao)
   AND (@p_agendamento = 0 OR p.ag_agendamento IS NOT NULL)
   AND (@p_ag_id_gerador IS NULL OR p.ag_id_gerador = @p_ag_id_gerador)
   AND ((@p_diario = 0 AND @p_semanal = 0 AND @p_mensal = 0 AND @p_pasta = 0)
        OR (@p_diario = 1 AND p.ag_agendamento = 1) OR (@p_semanal = 1 AND p.ag_agendamento = 2)
        OR (@p_mensal = 1 AND p.ag_agendamento = 3) OR (@p_pasta = 1 AND p.ag_agendamento = 4))
   AND (@p_ativos = 0 OR p.ag_habilitado = 1)
   AND (@p_infoAdicional IS NULL OR p.ag_descricao LIKE '%' + @p_infoAdicional + '%')
 ORDER BY p.id_ProcSegPlano DESC;
