-- Regrava o objeto (processo serializado) de uma tarefa.
UPDATE ProcSegPlano SET objeto = @p_objeto WHERE id_ProcSegPlano = @p_id;
