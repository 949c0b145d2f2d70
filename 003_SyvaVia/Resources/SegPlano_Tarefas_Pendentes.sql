-- Tarefas pendentes (situação 0) cujo início já chegou e cuja dependência terminou, por prioridade e ordem de inclusão.
SELECT p.*
  FROM ProcSegPlano p (nolock)
 WHERE p.situacao = 0
   AND p.iniciar_em <= GETDATE()
   AND (@p_usuario IS NULL OR p.usuario = @p_usuario)
   AND (@p_Sistema IS NULL OR p.sistema = @p_Sistema)
   AND p.prioridade >= @p_Prioridade
   AND (p.id_ProcSegPlano_depende IS NULL OR EXISTS (SELECT 1 FROM ProcSegPlano d (nolock) WHERE d.id_ProcSegPlano = p.id_ProcSegPlano_depende AND d.situacao IN (2, 3)))
 ORDER BY p.prioridade DESC, p.id_ProcSegPlano;
