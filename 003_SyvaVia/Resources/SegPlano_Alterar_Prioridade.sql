-- Prioriza (S) ou volta à prioridade normal (N) uma tarefa do usuário.
UPDATE ProcSegPlano SET prioridade = CASE WHEN @p_Priorizar = 'S' THEN 1 ELSE 0 END
 WHERE id_ProcSegPlano = @p_id AND usuario = @p_usuario;
