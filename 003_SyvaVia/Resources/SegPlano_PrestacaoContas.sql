-- Tarefas pendentes de prestação de contas (agendamento por pasta) do sistema.
SELECT p.*
  FROM ProcSegPlano p (nolock)
 WHERE p.situacao = 0
   AND p.ag_agendamento = 4
   AND p.sistema = @p_sistema
   AND (@p_Usuario IS NULL OR p.usuario = @p_Usuario)
   AND p.prioridade >= @p_Prioridade
   AND p.iniciar_em <= GETDATE()
 ORDER BY p.prioridade DESC, p.id_ProcSegPlano;
