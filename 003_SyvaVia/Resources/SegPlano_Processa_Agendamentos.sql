-- Tarefas agendadas e habilitadas do sistema, não expiradas, que devem gerar uma nova execução hoje.
SELECT p.*
  FROM ProcSegPlano p (nolock)
 WHERE p.sistema = @p_Sistema
   AND p.ag_agendamento IS NOT NULL
   AND p.ag_habilitado = 1
   AND (p.ag_expira_em IS NULL OR p.ag_expira_em >= CAST(GETDATE() AS DATE))
   AND p.situacao IN (2, 3);
